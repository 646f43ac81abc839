/// <summary>
/// Holds one weapon's name, integer stats and cost as public fields; the parameterless constructor
/// sets the name to "default" and every number to zero.
/// </summary>
public class Weapon{
	public string name;
	public int damage;
	public int accuracy;
	public int fireRate;
	public int range;
	public int cost;

	public Weapon(){
		name = "default";
		damage = 0;
		accuracy = 0;
		fireRate = 0;
		range = 0;
		cost = 0;
	}

	public Weapon(string _name,int _damage,int _accuracy,int _fireRate,int _range,int _cost){
		name = _name;
		damage = _damage;
		accuracy = _accuracy;
		fireRate = _fireRate;
		range = _range;
		cost = _cost;
	}
}
