/// <summary>
/// Declares four enums; GameMode and RankType pin explicit numbers, while PlayType and GameView
/// count from zero.
/// </summary>
public enum PlayType
{
    None,

    Order,
	
	Repeat,
	
	Random,
}

public enum GameView
{
    Start,

    Create,

    Stage,

    Ending,
}

public enum GameMode
{
    None = 0,
    Story = 1,
    Endless = 2
}

public enum RankType
{
    Count = 1, // 收集数量
    Impact = 2,// 人口数量
    Power = 3, // 基因等级
}
