/*
 * Carries either a template id or a title and message for a notification, plus a send delay in
 * seconds.
 */
namespace Objects
{
    public class Notification
    {
        public string TemplateId;

        public string Title;
        public string Message;
        public int DelaySeconds;
    }
}
