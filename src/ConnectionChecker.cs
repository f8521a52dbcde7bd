/*
 * Periodically pings Address and exposes the result as IsConnected. ConnectionStateChanged is
 * raised only when that value flips. A coroutine started in Start waits CheckPeriod seconds per
 * ping and counts an unfinished ping or a non-positive time as disconnected.
 */
using System.Collections;
using TALVANIX;
using UnityEngine;

[SingletonPrefab("[Resource]ConnectionChecker")]
public class ConnectionChecker : Singleton<ConnectionChecker>
{
    /// <summary>
    /// Starts false, so a first successful ping raises the event with true, while a first failure
    /// raises nothing.
    /// </summary>
    private bool isConnected = false;

    public string Address = "8.8.8.8";
    public float CheckPeriod = 0.75f;

    public UEvent<ConnectionChecker, bool> ConnectionStateChanged = new UEvent<ConnectionChecker, bool>();

    public bool IsConnected
    {
        get
        {
            return this.isConnected;
        }
        private set
        {
            if (this.isConnected == value)
            {
                return;
            }

            this.isConnected = value;
            this.OnConnectionStateChanged(value);
        }
    }

    private void Start()
    {
        this.StartCoroutine(Lifecicly());
    }

    private IEnumerator Lifecicly()
    {
        // enabled is checked only between pings. Only Start launches the coroutine, so it is not
        // restarted after it ends.
        while (enabled)
        {
            var ping = new Ping(this.Address);

            // A real-time wait keeps checks running when Time.timeScale is zero.
            yield return new WaitForSecondsRealtime(CheckPeriod);

            if (ping.isDone)
            {
                this.IsConnected = ping.time > 0;
            }
            else
            {
                this.IsConnected = false;
            }

            ping.DestroyPing();
        }
    }

    private void OnConnectionStateChanged(bool value)
    {
        this.ConnectionStateChanged.Invoke(this, value);
    }
}
