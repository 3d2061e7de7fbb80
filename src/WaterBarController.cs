/*
 * Fills a scrollbar to show the player's hydration. Hydration change events set a target fraction
 * between 0 and 1. Each frame, Update moves the bar's size toward that target at a limited rate,
 * so changes animate instead of jumping.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaterBarController : MonoBehaviour {

    public Scrollbar waterBar;
    public float changeSpeed = 100.0f;
    public float initWaterLevel = 100.0f;

    private float _remainingWater;
    private HydrationController.HydrationLevelMonitor mHydrationLevelMonitorDelegate;

    public float remainingWater {

        get {
            // The value is stored as a fraction from 0 to 1 but read and written as a percentage;
            // the setter clamps it, so 150 is stored as 1.
            return 100.0f * _remainingWater;
        }

        set {
            _remainingWater = Mathf.Min( 1.0f, Mathf.Max( 0.0f, value / 100.0f ) );
        }
    }

    private float changeSize {

        get {
            // This turns the speed into a fraction per second, so the default of 100 moves the bar
            // from empty to full in one second.
            return changeSpeed / 100.0f;
        }
    }

    void Start () {

        mHydrationLevelMonitorDelegate = new HydrationController.HydrationLevelMonitor( OnHydrationChanged );

        HydrationController.OnHydrationLevelChanged += mHydrationLevelMonitorDelegate;

        remainingWater = initWaterLevel;
        waterBar.size = _remainingWater;
    }

    // Update is called once per frame
    void Update()
    {
        if (_remainingWater != waterBar.size)
        {
            float delta = changeSize * Time.deltaTime;
            float diff = Mathf.Abs(waterBar.size - _remainingWater);
            float dir = waterBar.size < _remainingWater ? 1.0f : -1.0f;
            // Once the bar is within one step of the target it snaps there, which keeps it from
            // overshooting and moving back and forth around the value.
            if (diff > delta)
            {
                waterBar.size += dir * delta;
            }
            else
            {
                waterBar.size = _remainingWater;
            }
        }
    }

    void OnDestroy() {
        HydrationController.OnHydrationLevelChanged -= mHydrationLevelMonitorDelegate;
    }

    //
    // Called when hydration changes.
    //
    protected void OnHydrationChanged( float hydration, float maxHydration ) {
        // For example, a hydration of 30 out of 100 gives 30 percent, which is stored as 0.3 for
        // the bar to move toward.
        remainingWater = 100.0f * ( hydration / maxHydration );
    }
}
