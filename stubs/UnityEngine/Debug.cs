// Stand-in for Unity's Debug: log lines kept by the host and printed. Not Unity's code; see README.md.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Write("Log: " + message);
        }

        public static void LogWarning(object message)
        {
            Write("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Write("Error: " + message);
        }

        private static void Write(string line)
        {
            Host.Logs.Add(line);
            Host.Say(line);
        }
    }
}
