// Stand-in for Yandex AppMetrica (analytics plugin): nothing is sent; reported events are kept in AppMetrica.events.
using System.Collections.Generic;

public interface IYandexAppMetrica
{
    void ReportEvent(string message, Dictionary<string, object> parameters);
}

public static class AppMetrica
{
    public static List<KeyValuePair<string, Dictionary<string, object>>> events = new List<KeyValuePair<string, Dictionary<string, object>>>();

    public static IYandexAppMetrica Instance { get; } = new Recorder();

    class Recorder : IYandexAppMetrica
    {
        public void ReportEvent(string message, Dictionary<string, object> parameters)
        {
            events.Add(new KeyValuePair<string, Dictionary<string, object>>(message, parameters));
        }
    }
}
