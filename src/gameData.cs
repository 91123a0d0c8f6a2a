/*
 * Holds car and level lists behind the static gd set in Awake. Start fills the car codes and cars,
 * then builds levelsM1 from DATA.gd.lvlLocation.
 */
using UnityEngine;

public class gameData : MonoBehaviour {
	
	public rcCar[] cars;
	public level[] levelsM1;
	public string[] carClassA;
	
	public static gameData gd;
	
	void Awake(){
		// The last instance to wake is the one that gameData.gd points to.
		gd = this;
	}
	// Use this for initialization
	void Start () {
		
		/*CAR CODES*/
		carClassA = new string[4];
		carClassA[0] = "RW1_1-5"; 
		carClassA[1] = "RW1B_1-5";
		carClassA[2] = "RW1C_1-5";
		carClassA[3] = "RW2_1-5";
		
		cars = new rcCar[3];
		
			cars[0] = new rcCar("RW1_1-5","Truck 1");
			cars[1] = new rcCar("RW1B_1-5","Truck 1B");
			cars[2] = new rcCar("RW1C_1-5","Truck 1C");			
			
		// genLevelData reads DATA.gd, so that instance must exist before this runs.
		genLevelData();
	}
	public void genLevelData(){
		// Location 0 gives seven levels and location 1 gives one; any other value leaves levelsM1
		// as it was.
		if(DATA.gd.lvlLocation == 0){
			levelsM1 = new level[7];
			levelsM1[0] = new level("levelN1");
			levelsM1[1] = new level("levelN2");
			levelsM1[2] = new level("levelN3");
			levelsM1[3] = new level("levelN4");
			levelsM1[4] = new level("levelN5");
			levelsM1[5] = new level("levelN6");
			levelsM1[6] = new level("levelN7");
		}else if (DATA.gd.lvlLocation == 1){
			levelsM1 = new level[1];
			levelsM1[0] = new level("levelNa1");
		}
	}
}
