using UnityEngine;

namespace Hotfix
{
    /// <summary>
    /// Managers that GManager adds and nothing calls yet; no members, as BuildingManager.
    /// </summary>
    public class GameEventManager : MonoBehaviour
    {
    }

    public class CommandManager : MonoBehaviour
    {
    }

    public class TimerManager : MonoBehaviour
    {
    }

    public class GameTimeManager : MonoBehaviour
    {
    }

    public class AStarManager : MonoBehaviour
    {
    }
}

namespace Hotfix.Customize
{
}

namespace Hotfix.Aoi
{
}
