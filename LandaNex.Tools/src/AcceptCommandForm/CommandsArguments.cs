using System;
using System.Xml.Serialization;

namespace TelnoVik.GARLENOR.LandaNex.Tools.AcceptCommandForm
{
    [Serializable]
    public class CommandsArguments
    {
        /// <summary>
        /// Holds an application name and its argument array for passing between processes; the
        /// public parameterless constructor and get/set properties are what XmlSerializer needs to
        /// read and write it.
        /// </summary>
        public CommandsArguments()
        {
        }

        public CommandsArguments(string appName, string[] args)
        {
            this.appName = appName;
            // Stores the array reference as given; no copy is made.
            this.args = args;
        }

        public string AppName
        {
            get { return appName; }
            set { appName = value; }
        }

        public string[] Args
        {
            get { return args; }
            set { args = value; }
        }

        private string appName;
        private string[] args;
    }
}
