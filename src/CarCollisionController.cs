/*
 * Turns the player car's trigger contacts into game events: traffic crashes go to
 * TrafficController, task, fail and checkpoint triggers to RoadController's task handler, opponent
 * hits to its car controller, and leaving an overtake trigger reports the direction to the race
 * controller. Init must run first, since every handler reaches through RC.
 */
using UnityEngine;

public class CarCollisionController : MonoBehaviour 
{
	/// <summary>
	/// Cooldown in seconds that only a traffic crash starts; while it is above zero it blocks all
	/// four tagged trigger kinds, not just traffic. Update counts it down.
	/// </summary>
	float Timer = 0.0f;
	/// <summary>
	/// Separate cooldown for opponent hits, so an opponent contact can still register during a
	/// traffic cooldown.
	/// </summary>
	float OpponentTimer = 0.0f;
	
	RoadController RC = null;
	RT_RaceController GC = null;
	
	private bool RecoveringMode = false;

	public void Init(RoadController _rc)
	{
		RC = _rc;
		GC = RC.GC;					
	}
	
	public void SetRecoveringMode(bool _state)
	{
	    RecoveringMode = _state;
	}
	
	public void OnTriggerEnter(Collider _col)
	{
	    string collider_tag = _col.gameObject.tag;
		
		Debug.Log("!!!!! cr1ash "+collider_tag);

		if (Timer <= 0.0f)
		{
   	        if (collider_tag == "TrafficTrigger")
		    {
		        // In recovering mode a traffic hit is ignored and starts no cooldown.
		        if (!RecoveringMode)
			    {
			        TrafficController.Instance.CrashWithTraffic(_col.gameObject);
    				Timer = 0.2f;
				}
		    }
		    else if (collider_tag == "TaskTrigger")
		    {			
			    RC.TaskC.AcceptTask(_col.gameObject.name);
		    }
		    else if (collider_tag == "TaskFailTrigger")
		    {
		        RC.TaskC.CollisionWithFailTrigger();
		    }
		    else if (collider_tag == "CheckpointTrigger")
		    {
		        RC.TaskC.CheckpointPassed();
		    }
		}

		if (OpponentTimer <= 0.0f)
		{
			if (collider_tag == "Opponent")
			{
			    RC.CarC.CrashWithOpponent(_col.transform.root.gameObject);
			    OpponentTimer = 0.5f;
			}
		}
	}
	
	public void OnTriggerExit(Collider _col)
	{	
	    Debug.Log("OnTriggerExit");
		
		if (_col.gameObject.tag == "OvertakeTrigger")
		{
		    bool overtaken_forward = _col.transform.root.position.x < RC.CarTF.position.x;

		    GC.OvertakeHandler(overtaken_forward);
		}
	}
	
	void Update()
	{
	    if (Timer > 0.0f)
	    {
	        Timer -= Time.deltaTime;
	    }
		
		if (OpponentTimer > 0.0f)
		{
		    OpponentTimer -= Time.deltaTime;
		}
	}	
}
