/*
 * Singleton that gathers sprite and prefab references so other scripts can fetch them from one
 * place. These include paired on and off icons for music and sound, obstacle shape sprites with
 * all-black variants, star states and Android leaderboard and achievement icons. It holds no
 * logic.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteManager : GenericSingleton<SpriteManager> {

	public Sprite circleObstacle;
	public Sprite WhiteCircle;

	public GameObject ExplosionSpritePrefab;

	public Sprite MusicIconOn;
	public Sprite MusicIconOff;
	public Sprite SoundIconOn;
	public Sprite SoundIconOff;
	public Sprite OutlineCircle;
	public Sprite Star;
    public Sprite Plus;
    public Sprite Explode;
    public Sprite Magnet;
    public Sprite Thunderbolt;
	public Sprite MegaJump;
	public Sprite BlackHole;
	public Sprite RoundSquare;
	public Sprite RoundedTriangle;
	public Sprite RoundedTriangle_allBlack;
	public Sprite Spike;
	public Sprite Tube;
	public Sprite SpikedCenterLarge;
	public Sprite tubeAllBlack;
	public Sprite RoundSquareAllBlack;
	public Sprite NoAdsUniversal;
	public Sprite leaderboardIcon_android;
	public Sprite achievementIcon_android;
	public Sprite heartIcon;
	public Sprite ShortBlast;
	public Sprite LockedIcon;
	public Sprite emptyStar;
	public Sprite filledStar;

	public SpriteManager () {}
}
