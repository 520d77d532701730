// Stand-in for the Fabric audio middleware: events are printed, no audio device is driven.
using System;

namespace Fabric
{
    public interface ICustomTimer { }
    public class FabricManager { }
    public static class EventManager { }
}
