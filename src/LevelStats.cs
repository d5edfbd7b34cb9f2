using UnityEngine;
using System.Collections;

/*
 * Singleton created as first scene is loaded to log events outside PacManLevelMenu.
 * 
 * General workflow: 
 * <ul>
 * <li> PacManLevelMenu calls LevelSet on every Awake. </li>
 * <li> Every event is recorded blindly on a Hashtable. </li>
 * <li> We flush events from Hashtable on destroy, when PacManLevelMenu.OnDestroy is called. </li>
 * </ul>
 * 
 * */
public class LevelStats : Singleton<LevelStats, SingletonAutoCreatePolicy>
{
	// Inspector values
	public string[] _cumulableStats;
	
	// -------- private variables -------
	private string p_statsLevelStr;
	/// <summary>
	/// Running totals keyed by the names in _cumulableStats; null when that list is empty.
	/// </summary>
	private Hashtable p_table;
	private Transform p_playerTrans;
	
	/*
	 * Event called when loaded PacManLevelMenu to set statistics prefix.
	 * 
	 * */
	public void LevelSet()
	{
		// Setup level name
		{
			// Prefix is "level-<scene index>-<level>", and ":" is added after the area is set so
			// event names become "level-1-3:eventName".
			p_statsLevelStr = "level-"+Application.loadedLevel.ToString()+"-"+LevelManager.Instance.GetCurrentLevel.ToString();
			AnalyticsWrapper.SetCustomArea(p_statsLevelStr);
			p_statsLevelStr += ":";
		}
		{
			PacManMovement movement = PacManMovement.Instance;
			if (movement!=null)
				p_playerTrans = movement.transform;
		}
		
		// Setup cumulable variables
		if (p_table==null)
		{
			if ((_cumulableStats!=null)&&(_cumulableStats.Length>0))
			{
				p_table = new Hashtable();
				
				foreach (string cumulableEvent in _cumulableStats)
				{
					p_table.Add(cumulableEvent, 0.0f);
				}
			}			
		}
		else
		{
			// Totals reset to zero on every level load so they do not carry over.
			foreach (string cumulableEvent in _cumulableStats)
			{
				p_table[cumulableEvent] = 0.0f;
			}
		}
	}
	
	/*
	 * Register an event to playlist using current player position.
	 * Two types of event: 
	 * 
	 * <ul>
	 * <li> Cumulable event : That is one which must counted till reaching a LevelStats.Flush call. </li>
	 * <li> Positional event: Events that should be mapped using player position. By default, este se
	 *  activa, y el resto no. </li>
	 * </ul>
	 * 
	 * @param i_event Event name.
	 * */
	public void NewEvent(string i_event)
	{
		// Overloads default to value 1 and mapping the player position.
		NewEvent(i_event, 1.0f, true);	
	}
	
	/*
	 * Register an event to playlist using current player position.
	 * Two types of event: 
	 * 
	 * <ul>
	 * <li> Cumulable event : That is one which must counted till reaching a LevelStats.Flush call. </li>
	 * <li> Positional event: Events that should be mapped using player position. By default, este se
	 *  activa, y el resto no. </li>
	 * </ul>
	 * 
	 * @param i_event Event name.
	 * @param i_position Should position be mapped
	 * */
	public void NewEvent(string i_event, bool i_position)
	{
		NewEvent(i_event, 1.0f, i_position);
	}
	
	/*
	 * Register an event to playlist using current player position.
	 * Two types of event: 
	 * 
	 * <ul>
	 * <li> Cumulable event : That is one which must counted till reaching a LevelStats.Flush call. </li>
	 * <li> Positional event: Events that should be mapped using player position. By default, este se
	 *  activa, y el resto no. </li>
	 * </ul>
	 * 
	 * @param i_event Event name.
	 * @param i_value Event value
	 */
	public void NewEvent(string i_event, float i_value)
	{
		NewEvent(i_event, i_value, true);
	}
	
	/*
	 * Register an event to playlist using current player position.
	 * Two types of event: 
	 * 
	 * <ul>
	 * <li> Cumulable event : That is one which must counted till reaching a LevelStats.Flush call. </li>
	 * <li> Positional event: Events that should be mapped using player position. By default, este se
	 *  activa, y el resto no. </li>
	 * </ul>
	 * 
	 * @param i_event Event name.
	 * @param i_value Event value
	 * @param i_position Should use player position
	 * */
	public void NewEvent(string i_event, float i_value, bool i_position)
	{
		// We are recording a cumulable event
		if (p_table!=null && p_table.ContainsKey(i_event))
		{
			// Cumulable events are summed and reported only by Flush; no event is sent here.
			p_table[i_event] = ((float)p_table[i_event])+i_value;
		}
		else// And a No-Cumulable Event
		{
			// With position
			string statsEvent = p_statsLevelStr+i_event;
			
			// The position is left out when the player transform was never found or no longer
			// exists.
			if (i_position && p_playerTrans)
			{
				AnalyticsWrapper.DesignEvent(statsEvent, i_value, p_playerTrans.position);
			}
			// or without position
			else
			{
				AnalyticsWrapper.DesignEvent(statsEvent, i_value);
			}
		}
	}
	
	/*
	 * Send all accumulated statistics.
	 * */
	public void Flush()
	{
		// If there are cumulable events
		if (p_table!=null)
		{
			// Flush cumulable events
			foreach (string myEvent in _cumulableStats)
			{
				// Sends one event per cumulable name with its total; totals are not reset here but
				// in LevelSet.
				float eventValue = (float)p_table[myEvent];

				AnalyticsWrapper.DesignEvent(p_statsLevelStr+myEvent, eventValue);
			}
		}
	}
}
