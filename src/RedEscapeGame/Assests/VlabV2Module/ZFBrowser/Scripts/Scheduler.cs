/*
 * Creates one GameObject carrying a Scheduler on the first read of Instance and returns that same
 * component on every later read.
 */
using UnityEngine;

namespace RalvoRo
{
    /// Runs coroutines for classes that are no MonoBehaviour.
    public class Scheduler : MonoBehaviour
    {
        private static Scheduler instance;

        public static Scheduler Instance
        {
            get
            {
                if (null == instance)
                {
                    instance = new GameObject("Scheduler").AddComponent<Scheduler>();
                }
                return instance;
            }
        }
    }
}
