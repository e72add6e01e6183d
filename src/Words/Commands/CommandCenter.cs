using UnityEngine;
using Models;
using Words.Extensions;

namespace Words.Commands
{
    public class CommandCenter : MonoBehaviour
    {
        private static CommandCenter _commandCenter;

        /// <summary>
        /// Commands are looked up as children of the single CommandCenter; the scene search runs
        /// again whenever the cached one is null, e.g. after a scene change. Returns null if no
        /// such child exists, or if the scene has no CommandCenter.
        /// </summary>
        public static T Find<T>() where T : MonoBehaviour
        {
            if (_commandCenter == null)
            {
                _commandCenter = FindObjectOfType<CommandCenter>();
            }

            if (_commandCenter == null)
            {
                return null;
            }

            T command = _commandCenter.GetComponentInChildren<T>();

            return command;
        }
    }
}
