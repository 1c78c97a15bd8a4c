/// <summary>
/// One row of LevelCount.txt: the step limit of a level and whether, how many and how fast
/// monsters chase the ball on it (isEnemyLevel 0 or 1).
/// </summary>
public class LevelInfo_IXBEDOR
{
    public int level;
    public int stepCount;
    public int isEnemyLevel;
    public int enemyCount;
    public int enemyMoveSpeed;
}
