/// <summary>
/// The value of the "pickup" message: what was picked up and how much of it.
/// </summary>
public class PickupParams {
	public PickupType pickupType;
	public int amount;
}
