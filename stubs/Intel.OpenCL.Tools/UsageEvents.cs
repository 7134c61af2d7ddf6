// Stand-in for the maker's usage-event (telemetry) library, which no registry serves.
// It sends nothing: each event is written as one line to System.Diagnostics.Trace.
using System.Diagnostics;

namespace Intel.OpenCL.Tools
{
    public static class PhoneHomeUtils
    {
        public static void SendPhoneHomeEvent(string eventName, string category, string description)
        {
            Trace.WriteLine("PhoneHome: " + eventName + " | " + category + " | " + description);
        }
    }

    public static class GoogleAnalyticsUtils
    {
        public enum Category { BUILD }
        public enum Tool { VISUAL_STUDIO }
        public enum ActivationMethod { OUT_OF_TOOL_OTHER }
        public enum ToolAction { CONVERT }
        public enum ActionDetail { NONE }

        public static void sendEvent(Category category, Tool tool, ActivationMethod activationMethod,
                                     ToolAction toolAction, ActionDetail actionDetail, string label)
        {
            Trace.WriteLine("Analytics: " + category + " | " + tool + " | " + activationMethod + " | " +
                            toolAction + " | " + actionDetail + " | " + label);
        }
    }
}
