/*
 * Records player events to a timestamped log file for later analysis. Setup caches the Player and
 * Stats components, can top each kit count up to 999, and subscribes to the kit, level, health,
 * armor, invincibility and death events. Each of those handlers logs the current position before
 * its own line. OnEnable opens the shared static log file once and can schedule periodic position
 * capture, which OnDisable cancels.
 */
using UnityEngine;
using System;
using System.IO;

[RequireComponent(typeof(Player))]
[RequireComponent(typeof(Stats))]
public class PlayerAnalytics : MonoBehaviour
{
	private Player player;
	private Stats stats;
	/// <summary>
	/// Besides caching the transform, me shows whether setup has run: OnEnable calls Awake while it
	/// is still null.
	/// </summary>
	private Transform me;
	/// <summary>
	/// Static, so every instance writes to the same file, which the first OnEnable opens.
	/// </summary>
	private static FileStream fileStream;
	private static StreamWriter streamWriter;
	
	public bool consoleLogging = true;
	public bool infiniteBuffs = true;
	public bool captureTransform = true;
	public float captureTransformRate = 1f;
	
	void Awake()
	{
		// Unity calls Awake even when the component starts disabled. The check skips setup and
		// subscriptions in that case, and OnEnable does them when it is enabled later.
		if (enabled)
		{
			player = GetComponent<Player>();
			stats = GetComponent<Stats>();
			me = transform;
			
			if (infiniteBuffs)
			{
				// Example: with 3 health kits this adds 996 to the run-only count, giving 999;
				// Player.Save later moves those into the persistent goods.
				int amount = 999 - player.HealthKitQuantity;
				if (amount > 0)
					player.AddHealthKit(amount);
				
				amount = 999 - player.ArmorKitQuantity;
				if (amount > 0)
					player.AddArmorKit(amount);
				
				amount = 999 - player.StimKitQuantity;
				if (amount > 0)
					player.AddStimKit(amount);
			}
						
			player.OnVitalityKitUsed += HandlePlayerOnVitalityKitUsed;
			player.OnLevelChanged += HandlePlayerOnLevelChanged;
			stats.OnHealthChanged += HandleStatsOnHealthChanged;
			stats.OnArmorChanged += HandleStatsOnArmorChanged;
			stats.OnInvinsibleChanged += HandleStatsOnInvinsibleChanged;
			stats.OnDied += HandleStatsOnDied;
		}
	}
	
	void Start()
	{
		
	}	
	
	void OnEnable()
	{
		if (me == null)
			Awake();

		if (fileStream == null)
		{					
			// FileMode.CreateNew throws if the file already exists; the UTC file-time suffix gives
			// each opening its own name.
			fileStream = new FileStream(DataManager.GetDocumentsPath() + "/GameData/playeranalytics-" + DateTime.Now.ToFileTimeUtc() +".log", FileMode.CreateNew);
			streamWriter = new StreamWriter(fileStream);
			streamWriter.AutoFlush = true;
		}

		// The first capture comes after captureTransformRate seconds and then repeats at that
		// interval.
		if (captureTransform)
			InvokeRepeating("CaptureTransform", captureTransformRate, captureTransformRate);
	}
		
	void OnDisable()
	{
		CancelInvoke("CaptureTransform");
	}
	
	void CaptureTransform()
	{	
		Vector3 position = me.position;
		Log(string.Format("[{0}, {1}] position:{2},{3},{4}", Time.time, Application.loadedLevelName, position.x, position.y, position.z));
	}
	
	void HandleStatsOnHealthChanged (Stats stats, float newValue)
	{		
		CaptureTransform();
		Log(string.Format("[{0}, {1}] health:{2}", Time.time, Application.loadedLevelName, newValue));	
	}

	void HandleStatsOnDied(Stats stats)
	{
		CaptureTransform();
		Log(string.Format("[{0}, {1}] death:{2}", Time.time, Application.loadedLevelName, stats.health));			
	}

	void HandleStatsOnArmorChanged(Stats stats, float newValue)
	{
		CaptureTransform();
		Log(string.Format("[{0}, {1}] armor:{2}", Time.time, Application.loadedLevelName, newValue));		
	}
	
	void HandleStatsOnInvinsibleChanged(Stats stats, bool newValue)
	{
		CaptureTransform();
		Log(string.Format("[{0}, {1}] invinsible:{2}", Time.time, Application.loadedLevelName, newValue));		
	}
	
	void HandlePlayerOnLevelChanged(Player player, int newValue)
	{
		CaptureTransform();
		Log(string.Format("[{0}, {1}] level:{2}", Time.time, Application.loadedLevelName, newValue));		
	}
	
	void HandlePlayerOnVitalityKitUsed(VitalityKitType type)
	{
		CaptureTransform();
		Log(string.Format("[{0}, {1}] kit:{2}", Time.time, Application.loadedLevelName, type.ToString().ToLower()));		
	}
	
	public void Log(string message)
	{
		// The message reaches the console only in debug builds, but it is written to the file
		// either way.
		if (Debug.isDebugBuild && consoleLogging)
			Debug.Log(message);
		streamWriter.WriteLine(message);
	}
}
