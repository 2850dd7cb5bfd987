/*
 * Counts checkpoints passed in order; the last instance to Awake becomes the shared one.
 */
using UnityEngine;

public class CheckPointController : MonoBehaviour {
	
	private static CheckPointController _curCheckPointController = null;
	public static CheckPointController getInstance() { return _curCheckPointController; }

	public int lastIndex;
	public int curIndex = -1;
	
	void Awake () {
		_curCheckPointController = this;
	}
	
	public void PassCheckPoint(int index){
		// Only the next index counts: from -1, index 0 is accepted, while repeats or skipped
		// indices are ignored.
		if(curIndex + 1 != index){
			return;
		}
		curIndex ++;
	}
	
	public bool isPassed(){
		// With lastIndex 3, true only after 0, 1, 2 and 3 arrived in order.
		return curIndex == lastIndex;
	}
}
