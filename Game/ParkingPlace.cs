/// <summary>
/// Parking bay: a bus stop without passengers, so the fully-inside check and the brake on idle are
/// the stop's own.
/// </summary>
public class ParkingPlace : BusStop
{
}
