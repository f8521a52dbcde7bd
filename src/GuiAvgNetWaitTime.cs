/*
 * Fills the {0} placeholder of a localized label with a random number between Time's Min and Max.
 */
using UnityEngine;
using UnityEngine.UI;
using TALVANIX;

[RequireComponent(typeof(Text))]
public class GuiAvgNetWaitTime : LeanLocalizedText
{
    public LimitedI Time = new LimitedI(20, 40, 30);
    
    protected override void OnEnable()
    {
        base.OnEnable();
        UdateText();
    }

    private void UdateText()
    {
        // The number is stored under PhraseName the first time, so later enables show the same
        // value for as long as it stays stored.
        if (!LevelDataTransferer.Contains(PhraseName))
            LevelDataTransferer.Push(PhraseName, UnityEngine.Random.Range(Time.Min, Time.Max));
            
        var label = GetComponent<Text>();
        Time.Value = LevelDataTransferer.Peek<int>(PhraseName);
        if (label.text.Contains("{0}"))
            label.text = string.Format(label.text, Time.Value);
    }
}
