/// <summary>
/// Plain car record: an id and a name, both set by the constructor.
/// </summary>
public class rcCar {
	public string id;
	string name;
	
	public rcCar(string conId, string conName) {
		id = conId;
		name = conName;
	}
}
