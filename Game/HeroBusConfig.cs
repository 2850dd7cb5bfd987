public class HeroBusConfig
{
    /// <summary>
    /// Price, showroom values (0 to 100) and driving values per bus. Prices run 0 (blue, owned from
    /// the start) to 200 (yellow). Any unlisted type gets a bare item with zeros. Each call returns a
    /// new object.
    /// </summary>
    public static HeroBusConfigItem getConfig(HeroBus.BUS_TYPE curBUS_TYPE)
    {
        switch (curBUS_TYPE)
        {
            case HeroBus.BUS_TYPE.BT_Blue:
                return new HeroBusConfigItem
                {
                    price = 0,
                    topSpeed_display = 40, acceleration_display = 40, handling_display = 50, braking_display = 40,
                    handling = 0.5f, topSpeed = 100, acceleration = 50, braking = 150
                };
            case HeroBus.BUS_TYPE.BT_Red:
                return new HeroBusConfigItem
                {
                    price = 50,
                    topSpeed_display = 60, acceleration_display = 50, handling_display = 50, braking_display = 60,
                    handling = 0.45f, topSpeed = 115, acceleration = 60, braking = 170
                };
            case HeroBus.BUS_TYPE.BT_Green:
                return new HeroBusConfigItem
                {
                    price = 100,
                    topSpeed_display = 70, acceleration_display = 70, handling_display = 60, braking_display = 70,
                    handling = 0.4f, topSpeed = 125, acceleration = 70, braking = 180
                };
            case HeroBus.BUS_TYPE.BT_Yellow:
                return new HeroBusConfigItem
                {
                    price = 200,
                    topSpeed_display = 90, acceleration_display = 80, handling_display = 80, braking_display = 80,
                    handling = 0.3f, topSpeed = 140, acceleration = 80, braking = 200
                };
        }
        return new HeroBusConfigItem();
    }
}

/// <summary>
/// Plain data. The _display values fill the showroom bars; handling is the steering wheel's smooth
/// time in seconds (larger turns slower); topSpeed, acceleration and braking are in units per
/// second.
/// </summary>
public class HeroBusConfigItem
{
    public int price;
    public float topSpeed_display;
    public float acceleration_display;
    public float handling_display;
    public float braking_display;
    public float handling;
    public float topSpeed;
    public float acceleration;
    public float braking;
}
