/// <summary>
/// Static catalog of eight preset weapons, which the selection screen reads by field name for slots
/// 1 to 8.
/// </summary>
public class WeaponSpecs{

	public WeaponSpecs(){
	}
	/// <summary>
	/// Arguments follow the Weapon constructor order: name, damage, accuracy, fire rate, range,
	/// cost; a cost of 0 makes this weapon free.
	/// </summary>
	public static Weapon revolver = new Weapon("Colt M1892",20,60,20,40,0);
	public static Weapon pistol = new Weapon("Beretta M9",30,50,35,60,500);
	public static Weapon oldMachineGun = new Weapon("PPSh-41",40,40,60,65,1000);
	public static Weapon assaultRifle = new Weapon("Barrett REC7",60,65,30,90,2000);
	public static Weapon shotgun = new Weapon("Mossberg 590",90,15,10,40,4000);
	public static Weapon ak47 = new Weapon("AK-47",75,80,80,90,6000);
	public static Weapon skorpian = new Weapon("Skorpion VZ.61",70,75,95,85,8000);
	public static Weapon ump45 = new Weapon("UMP-45",85,70,85,95,10000);
}
