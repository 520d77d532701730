// Stand-in for the Fabric audio middleware (not Fabric itself): posted events are printed, no audio device is driven.
using System;

namespace Fabric
{
    // A clock Fabric can read instead of its own.
    public interface ICustomTimer
    {
        float Get();
    }

    public class FabricManager
    {
        private static FabricManager instance;

        public static FabricManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new FabricManager();
                }
                return instance;
            }
        }

        public ICustomTimer CustomTimer { get; private set; }

        public void RegisterCustomTimer(ICustomTimer timer)
        {
            CustomTimer = timer;
        }
    }

    public class EventManager
    {
        private static EventManager instance;

        public static EventManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new EventManager();
                }
                return instance;
            }
        }

        public bool PostEvent(string eventName)
        {
            Console.WriteLine("Fabric: " + eventName);
            return true;
        }
    }
}
