// Stands in for the RCC vehicle physics package (scene manager, car controller, camera, dashboard
// and mobile buttons): plain components holding the fields the game reads and writes. The car
// does not drive; the host moves it and sets its speed.
using UnityEngine;

public class RCC_SceneManager : MonoBehaviour
{
    static RCC_SceneManager instance;
    /// <summary> The scene's manager, created on first use when the scene has none. </summary>
    public static RCC_SceneManager Instance
    {
        get
        {
            if (!instance) instance = FindObjectOfType<RCC_SceneManager>();
            if (!instance) instance = new GameObject("RCC_SceneManager").AddComponent<RCC_SceneManager>();
            return instance;
        }
    }

    public RCC_CarControllerV3 activePlayerVehicle;
}

public class RCC_CarControllerV3 : MonoBehaviour
{
    public float speed;
    public bool canControl = true;
    public bool semiAutomaticGear;
    public bool engineRunning;

    public void StartEngine() => engineRunning = true;
}

public class RCC_Camera : MonoBehaviour
{
    public RCC_CarControllerV3 playerCar;
}

public class RCC_DashboardInputs : MonoBehaviour
{
    public bool needlesReady;

    /// <summary> Sets the dashboard needles up for the level's car. </summary>
    public void NeedleKur() => needlesReady = true;
}

public class RCC_MobileButtons : MonoBehaviour
{
    public bool ready;

    /// <summary> Called once the level has placed the car: the touch controls are set up. </summary>
    public void Kuruldu() => ready = true;
}
