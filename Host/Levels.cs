// The level builders: each creates the objects its level's jobs need from the game's own classes
// and wires what a scene would set; what happens next is the game's own code.
using UnityEngine;

namespace Host
{
    public static class Levels
    {
        public static void Register()
        {
            Driver.RegisterLevel(0, Splash.Build);
            Driver.RegisterLevel(1, Hangar.Build);
            Driver.RegisterLevel(4, Loader.Build);
            Driver.RegisterLevel(2, Flight.Build);
        }
    }
}
