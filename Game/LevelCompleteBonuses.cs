/*
 * Shows the level-complete reward: ShowBonuses stores the earned points, writes the remaining time
 * and plays the bonus clip, and each ProcessCoin step either places a pooled coin or stops that
 * clip.
 */
using UnityEngine;

public class LevelCompleteBonuses : MonoBehaviour {
	public exSpriteFont timeBonuses;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	#region animation functions
	bool isBackDirection=false;
	void ProcessBackCoins()
	{
		Debug.Log("ProcessBackCoins");
	}
	
	int earnedPoints=0;
	void ProcessCoin(int coinIndex)
	{
		// Example: with 2 earned points, indexes 1 and 2 each place a coin and index 3 stops the
		// clip.
		if (earnedPoints<coinIndex)
		{
			animation.Stop("LC_BonusAnim");
			return;
		}
		PutCoin(); 
	}
	
	public void ShowBonuses()
	{
		earnedPoints=LevelController.curLevel.GetLevelCompletePoints();
		timeBonuses.text=LevelController.curLevel.GetRemainingTimeString();

		animation.Play("LC_BonusAnim");
	}
	
	void PutCoin()
	{
		Debug.Log("PutCoin");
		
		GameObject Coin=ObjectsCache.getInstance().GetObject("GameField/Things/Coin");

		Vector3 coinTo=new Vector3(transform.position.x,transform.position.y,transform.position.z+140);
		ObjectsCache.ActivateObject(Coin,coinTo);
		
		Coin.GetComponent<CoinController>().PickCoin();
	}
	#endregion
}
