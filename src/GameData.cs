/*
 * Holds one player's saved profile: gold, win and loss counts, share and ad-watch counters with
 * their timestamps, and avatar. The constructor sets every counter to zero, avatar to 1, and all
 * four timestamps to the local time at creation.
 */
using System;

public class GameData
{
	public GameData()
	{
		UserId = 0;
		Gold = 0;
		StartDay = DateTime.Now;
		LastDay = DateTime.Now;
		
		CountShareFB = 0;
		CountWatchAds = 0;
		LastShareFB = DateTime.Now;
		LastWatchAds = DateTime.Now;
		
		Wins = 0;
		Loses = 0;
		
		Avatar = 1;
	}
	
	public int UserId { get; set; }
	public int Gold { get; set; }
	public DateTime StartDay { get; set; }
	public DateTime LastDay { get; set; }
	
	public int CountShareFB { get; set; }
	public int CountWatchAds { get; set; }
	public DateTime LastShareFB { get; set; }
	public DateTime LastWatchAds { get; set; }
	
	public int Wins { get; set; }
	public int Loses { get; set; }
	
	public int Avatar { get; set; }
}
