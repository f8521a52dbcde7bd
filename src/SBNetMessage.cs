using UnityEngine;

/// <summary>
/// Класс для сериализации/десериализации сообщений, передаваемых между игровым устроойствами.
/// Наследованные классы обязательно должны быть "Serialized"
/// </summary>
[System.Serializable]
public class SBNetMessage
{
    #region fields

    /// <summary>
    /// A process-wide counter: ids only go up and are not shared between devices.
    /// </summary>
    private static int id;

    #endregion fields

    #region constructors

    /// <summary>
    /// The incoming JSON is kept, so the message can be sent on unchanged after a scene change.
    /// </summary>
    public SBNetMessage(string json)
    {
        originalJson = json;
        JsonUtility.FromJsonOverwrite(json, this);
    }

    public SBNetMessage(string target, string method)
    {
        this.Target = target;
        this.Method = method;
        this.ID = NextId;
    }

    public SBNetMessage(string target, string method, int id)
    {
        this.Target = target;
        this.Method = method;
        this.ID = id;
    }

    #endregion constructors

    #region properties

    /// <summary>
    /// Each read returns the current id and then raises it by one.
    /// </summary>
    public static int NextId { get { return id++; } }

    #endregion properties

    #region methods

    /// <summary>
    /// Сериализует класс сообщения в JSON строку.
    /// Используется для отправки класса через media.sendReliable
    /// </summary>
    /// <returns>JSON строка</returns>
    public override string ToString()
    {
        return JsonUtility.ToJson(this);
    }

    public string ToJson()
    {
        return ToString();
    }

    /// <summary>
    /// Десериализует класс сообщений из JSON строки.
    /// Используется для принятия класса через media.sendReliable
    /// </summary>
    /// <param name="json">JSON строка</param>
    public void FromJson(string json)
    {
        JsonUtility.FromJsonOverwrite(json, this);
    }

    #endregion methods

    #region fields&properties (unimportant)

    public string Target;
    public string Method;
    public int ID;

    /// <summary>
    /// Важно при следующем сценарии.
    /// 0. Сообщение А
    /// 1. Мы десериализуем сообщение А
    /// 2. Просим клиента переходить на новую сцену, в текущей сцене любое сообщение приведет к NRE
    /// 3. Сообщение А пересылается на новую сцену
    /// 4. Мы пытаемся сообщение А в новой сцен в формате json`a, в котором сообщение А оригинально пришло
    /// 5. Без оригинального json произойдет NRE
    /// </summary>
    private string originalJson;

    #endregion fields&properties (unimportant)

    /// <summary>
    /// When there is no stored JSON, as with messages built locally, the JSON is made from the
    /// current fields.
    /// </summary>
    public string GetOriginalJson()
    {
        if (string.IsNullOrEmpty(this.originalJson))
        {
            return this.ToString();
        }

        return this.originalJson;
    }
}

[System.Serializable]
public class SBNetMessage<T> : SBNetMessage
{
    public T Params;

    /// <summary>
    /// JsonUtility fills only the serializable public fields, including Params.
    /// </summary>
    public SBNetMessage(string json) : base(json)
    {
    }

    public SBNetMessage(string target, string method, T param) : this(target, method, param, NextId)
    {
    }

    public SBNetMessage(string target, string method, T param, int id) : base(target, method, id)
    {
        this.Params = param;
    }
}

[System.Serializable]
public class SBNetMessage<T0, T1> : SBNetMessage
{
    public T0 Params0;
    public T1 Params1;

    public SBNetMessage(string json) : base(json)
    {
    }

    public SBNetMessage(string target, string method, T0 param0, T1 param1) : this(target, method, param0, param1, NextId)
    {
    }

    public SBNetMessage(string target, string method, T0 param0, T1 param1, int id) : base(target, method, id)
    {
        this.Params0 = param0;
        this.Params1 = param1;
    }
}

[System.Serializable]
public class SBNetMessage<T0, T1, T2> : SBNetMessage
{
    public T0 Params0;
    public T1 Params1;
    public T2 Params2;

    public SBNetMessage(string json) : base(json)
    {
    }

    public SBNetMessage(string target, string method, T0 param0, T1 param1, T2 param2) : this(target, method, param0, param1, param2, NextId)
    {
    }

    public SBNetMessage(string target, string method, T0 param0, T1 param1, T2 param2, int id) : base(target, method, id)
    {
        this.Params0 = param0;
        this.Params1 = param1;
        this.Params2 = param2;
    }
}

[System.Serializable]
public class SBNetMessage<T0, T1, T2, T3> : SBNetMessage
{
    public T0 Params0;
    public T1 Params1;
    public T2 Params2;
    public T3 Params3;

    public SBNetMessage(string json) : base(json)
    {
    }

    public SBNetMessage(string target, string method, T0 param0, T1 param1, T2 param2, T3 param3) : this(target, method, param0, param1, param2, param3, NextId)
    {
    }

    public SBNetMessage(string target, string method, T0 param0, T1 param1, T2 param2, T3 param3, int id) : base(target, method, id)
    {
        this.Params0 = param0;
        this.Params1 = param1;
        this.Params2 = param2;
        this.Params3 = param3;
    }
}

[System.Serializable]
public class UnityEventBool : UnityEngine.Events.UnityEvent<bool>
{
}
