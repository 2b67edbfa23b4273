/// <summary>
/// Enumerations for the cycle game: the game-flow states, the play modes, monster behaviour, kinds
/// and actions, monster arm states, and obstacle kinds.
/// </summary>
public enum CycleGameState
{
	NORMAL,
	BOSS_LOADING,
	CONTENT_APPROACH,
	CONTENT_SLOWING,
	CONTENT_WAITING,
	CONTENT_NORMAL,
	CONTENT_DIALOG,
	CONTENT_BIGBOSS_DIALOG,
	CONTENT_ACCELERATE,
	BOSS_FIRING,
	AFTER_BOSS_WAIT,
	DEATH_SPIN,
	DEAD,
	GAME_OVER,
	TRANSITION_THEME_LOAD,
	THEME_TRANSITION
}
public enum CycleGamePlayMode
{
	NORMAL,
	MONSTER,
	BIGBOSS
}
/// <summary>
/// IDLE is 0, so a default-initialized CycleMonsterState field reads as IDLE.
/// </summary>
public enum CycleMonsterState
{
	IDLE,
	MATH,
	ANTICIPATE,
	GET_DAMAGE,
	ATTACK,
	MOVE_TARGET,
	ESCAPE
}
public enum CycleMonsterType
{
	MINI_BOSS,
	BIG_BOSS
}
public enum CycleMonsterActions
{
	NONE,
	MATH,
	RAPID_FIRE,
	IDLE,
	ESCAPE
}
public enum CycleMonsterArmState
{
	IDLE,
	BLOWNOFF,
	GROW
}
public enum CycleObstacleType
{
	OBSTACLE,
	POWERUP
}
