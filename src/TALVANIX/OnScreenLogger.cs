/*
 * Unity component that draws the messages held by KLogger in a scrollable box on screen. In a
 * development build, Awake copies its LogLevel and LogToConsole settings into KLogger and sizes
 * the font from the screen height. In any other build it turns logging off and deactivates its
 * object. While LogToScreen is set, OnGUI redraws the shared list, newest first, on each GUI pass.
 */
using UnityEngine;

namespace TALVANIX
{
    [SingletonPrefab("[Resource]Logger")]
    public class OnScreenLogger : Singleton<OnScreenLogger>
    {
        public bool LogToScreen;
        public KLogger.TypeOfLog LogLevel;
        public int MaxMessagesCount = 32;
        public Color TextColor = Color.white;
        public int TextRelativeHeight = 40;
        public Rect ViewRect = new Rect(0.5f, 0.0f, 0.5f, 0.5f);
        public bool LogToConsole = true;
        public GUIStyle Style = new GUIStyle();

        private Vector2 scrollPos;

        public int MessagesCount
        {
            get
            {
                return KLogger.Messages.Count;
            }
        }

        protected override void Awake()
        {
            base.Awake();

            if (Debug.isDebugBuild)
            {
                KLogger.LogLevel = LogLevel;
                KLogger.IsLogEnabled = LogToConsole;
            }
            else
            {
                LogToConsole = false;
                LogToScreen = false;
                KLogger.IsLogEnabled = false;
                gameObject.SetActive(false);
                return;
            }

            // The font size scales with screen height through integer division: a height of 1080
            // with TextRelativeHeight 40 gives 27.
            int textSize = Screen.height / TextRelativeHeight;
            if (Style.font == null)
            {
                Style.font = Font.CreateDynamicFontFromOSFont("Arial", textSize);
            }
            Style.normal.textColor = TextColor;
            Style.fontSize = textSize;
            Style.wordWrap = true;

            if (!LogToScreen)
            {
                gameObject.SetActive(false);
            }
        }

        protected virtual void OnGUI()
        {
            if (!LogToScreen)
            {
                return;
            }

            // ViewRect holds fractions of the screen, so the default on a 1920x1080 screen gives a
            // box at x 960, y 0, 960 wide and 540 high.
            float left = ViewRect.x * Screen.width;
            float top = ViewRect.y * Screen.height;
            float width = ViewRect.width * Screen.width;
            float height = ViewRect.height * Screen.height;

            float lineHeight = Style.lineHeight;
            var messages = KLogger.Messages;
            float fullContentHeight = messages.Count * lineHeight;

            // The content is 20 pixels narrower than the view and one line height per message
            // tall, which sets how far the view scrolls.
            var contentsRect = new Rect(0f, 0f, width - 20f, fullContentHeight);
            var viewRect = new Rect(left, top, width, height);
            GUI.Box(viewRect, string.Empty);
            scrollPos = GUI.BeginScrollView(viewRect, scrollPos, contentsRect);

            var logSB = new System.Text.StringBuilder(1024 * 2);
            // The loop walks backwards so the newest message appears at the top.
            for (int i = messages.Count - 1; i >= 0; i--)
            {
                logSB.AppendLine(messages[i]);
            }
            GUI.Label(contentsRect, logSB.ToString(), Style);
            GUI.EndScrollView();
        }
    }
}
