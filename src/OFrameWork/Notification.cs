using System.Collections;

namespace OFrameWork
{
    /// <summary>
    /// One dispatched message: its name and the table passed with it (null when none was).
    /// </summary>
    public class Notification
    {
        public string name;
        public Hashtable data;

        public Notification(string name, Hashtable data)
        {
            this.name = name;
            this.data = data;
        }
    }
}
