/*
 * Tracks the current element path during a walk through a document and runs actions registered for
 * exact full paths. StartElement pushes a name and fires the start actions for the new path;
 * EndElement fires the end actions, then pops. Calls must come in balanced pairs, because
 * EndElement on an empty stack throws from Stack.Pop.
 */
using System.Collections.Generic;
using System.Linq;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector.Helpers
{
    public class PathLocator
    {
        public string CurrentPath
        {
            get
            {
                // Stack enumerates newest first, so reversing gives the root-first path; for
                // example, pushing a then b gives "a/b".
                return PathHelper.JoinPath(currentPath.Reverse());
            }
        }

        public void AddOnStart(string path, System.Action action)
        {
            if (!onStart.ContainsKey(path))
                onStart[path] = () => { };
            onStart[path] += action;
        }

        public void AddOnEnd(string path, System.Action action)
        {
            if (!onEnd.ContainsKey(path))
                onEnd[path] = () => { };
            onEnd[path] += action;
        }

        public void StartElement(string elementName)
        {
            currentPath.Push(elementName);
            if (onStart.ContainsKey(CurrentPath))
                onStart[CurrentPath]();
        }

        public void EndElement()
        {
            // End actions fire before the pop, so they still see the path that includes the
            // closing element.
            if (onEnd.ContainsKey(CurrentPath))
                onEnd[CurrentPath]();
            currentPath.Pop();
        }

        private readonly Stack<string> currentPath = new Stack<string>();
        private readonly Dictionary<string, System.Action> onStart = new Dictionary<string, System.Action>();
        private readonly Dictionary<string, System.Action> onEnd = new Dictionary<string, System.Action>();
    }
}
