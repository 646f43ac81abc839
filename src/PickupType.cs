/// <summary>
/// Three pickup kinds numbered 0 to 2 in declared order, Grenade first.
/// </summary>
public enum PickupType {
  Grenade,
  Ammo,
  Cash,
}
