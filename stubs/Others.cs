// Stand-ins for outside code that src/ names, not their makers' code: a toxic-gas mod's mask flag,
// a foot-placement asset's components (plain, keeping the plant state per goal), and one
// placeholder type in each mod or library namespace that src/ only imports.
using System.Collections.Generic;
using UnityEngine;

namespace ToxicGasFramework
{
    public class PlayerBlindness
    {
        public static bool _isAMaskEquipped;
    }
}

public class MecFootPlacer : MonoBehaviour
{
    readonly HashSet<AvatarIKGoal> planted = new HashSet<AvatarIKGoal>();
    public bool mAdjustPelvisVertically;
    public void EnablePlant(AvatarIKGoal goal, float speed) { planted.Add(goal); }
    public void DisablePlant(AvatarIKGoal goal, float speed) { planted.Remove(goal); }
    public bool IsPlantEnabled(AvatarIKGoal goal) { return planted.Contains(goal); }
}

public class FootPlacementData : MonoBehaviour
{
    public enum LimbID { LEFT_FOOT, RIGHT_FOOT, LEFT_HAND, RIGHT_HAND }
    public LimbID mFootID;
    public float mExtraRayDistanceCheck, mTransitionTime;
}

namespace BepInEx { public class Placeholder { } }
namespace BepInEx.Logging { public class Placeholder { } }
namespace OpenScripts2 { public class Placeholder { } }
namespace HawkMoonScript { public class Placeholder { } }
namespace Valve.VR { public class Placeholder { } }
namespace Valve.VR.Extras { public class Placeholder { } }
namespace Sodalite.ModPanel { public class Placeholder { } }
namespace Sodalite.UiWidgets { public class Placeholder { } }
namespace OtherLoader { public class Placeholder { } }
namespace RootMotion.Dynamics { public class Placeholder { } }
