namespace TribeMaster.Conf
{
    /// <summary>
    /// 成就统计类型
    /// </summary>
    public enum AchievStat
    {
        /// <summary>
        /// 人数统计
        /// </summary>
        People = 1,

        /// <summary>
        /// 献祭统计
        /// </summary>
        Offer = 2,

        /// <summary>
        /// 邪教统计
        /// </summary>
        Oddity = 3,

        /// <summary>
        /// 互助统计
        /// </summary>
        Help = 4,

        /// <summary>
        /// 食物统计
        /// </summary>
        Goods1 = 5,

        /// <summary>
        /// 其它资源统计
        /// </summary>
        Goods2 = 6,
        
        /// <summary>
        /// 猎杀怪物数
        /// </summary>
        Kill = 7,

        /// <summary>
        /// 杀无意识动物数
        /// </summary>
        Kill1 = 8,

        /// <summary>
        /// 杀敌对动物数
        /// </summary>
        Kill2 = 9,
        
        /// <summary>
        /// 杀中立动物数
        /// </summary>
        Kill3 = 10
    }
    
    /// <summary>
    /// 年龄段
    /// </summary>
    public enum AgeType
    {
        /// <summary>
        /// Values start at 1, so a default AgeType of zero matches no named member and can show a
        /// value that was never set.
        /// </summary>
        Young = 1,

        Adult = 2,

        Old = 3
    }

    /// <summary>
    /// 资产类型
    /// </summary>
    public enum AssetType
    {
        /// <summary>
        /// 食物
        /// </summary>
        Goods = 1,

        /// <summary>
        /// 科技
        /// </summary>
        Tech = 2,

        /// <summary>
        /// 人物
        /// </summary>
        Figure = 3 
    }

    /// <summary>
    /// Only Mid is pinned to 0; Good through Kind take 1 to 4 implicitly. Inserting or reordering
    /// members shifts every later value and breaks any stored or configured numbers.
    /// </summary>
    public enum BeastType
    {
        Mid = 0,

        Good,

        Bad,

        Evil,

        Kind
    }

    /// <summary>
    /// 风⾏效果类型
    /// </summary>
    public enum EffectType
    {
        /// <summary>
        /// 运气
        /// </summary>
        Fortune = 1,

        /// <summary>
        /// 文化影响力
        /// </summary>
        Timpact = 2,

        /// <summary>
        /// 威望
        /// </summary>
        Repute = 3,

        /// <summary>
        /// 体能
        /// </summary>
        Physic = 4,

        /// <summary>
        /// 智慧
        /// </summary>
        Wisdom = 5,

        /// <summary>
        /// 探索
        /// </summary>
        Search = 6,

        /// <summary>
        /// 战斗
        /// </summary>
        Train = 7,

        /// <summary>
        /// 等级
        /// </summary>
        Power = 8,

        /// <summary>
        /// 生育
        /// </summary>
        Talent = 9,

        /// <summary>
        /// 人口
        /// </summary>
        Wcount = 10,

        /// <summary>
        /// 被动
        /// </summary>
        Bcount = 11,

        /// <summary>
        /// 获取食物
        /// </summary>
        Obtfood = 12,

        /// <summary>
        /// 食物消耗
        /// </summary>
        Usefood = 13,

        /// <summary>
        /// 医术
        /// </summary>
        Medical = 14,

        /// <summary>
        /// 城市吸收率
        /// </summary>
        Cimpact = 15,
        /// <summary>
        /// 工作上限
        /// </summary>
        WorkLimit = 16,
        /// <summary>
        /// 基础速度
        /// </summary>
        Bspeed = 17,
        /// <summary>
        /// 生育人数
        /// </summary>
        BornCount = 18,

        /// <summary>
        /// 野胞等级
        /// </summary>
        Blevel = 50,

        /// <summary>
        /// 神秘度
        /// </summary>
        Mystery = 51,

        /// <summary>
        /// 继承
        /// </summary>
        Inherit = 52,

        /// <summary>
        /// 威望
        /// </summary>
        ReputeD = 103,

        /// <summary>
        /// 体力
        /// </summary>
        PhysicD = 104,

        /// <summary>
        /// 智慧
        /// </summary>
        WisdomD = 105,

        /// <summary>
        /// 探索
        /// </summary>
        SearchD = 106,

        /// <summary>
        /// 战斗
        /// </summary>
        TrainD = 107,

        /// <summary>
        /// 生育
        /// </summary>
        TalentD = 109,

        /// <summary>
        /// 城市吸收率
        /// </summary>
        CimpactD = 115,
        /// <summary>
        /// 初始威望
        /// </summary>
        ReputeAll = 203,
        /// <summary>
        /// 初始体力
        /// </summary>
        PhysicAll = 204,
        /// <summary>
        /// 初始智慧
        /// </summary>
        WisdomAll = 205,
        /// <summary>
        /// 初始城市吸收率
        /// </summary>
        CimpactAll = 215,

        /// <summary>
        /// 食用加成
        /// </summary>
        FoodA = 1001,

        /// <summary>
        /// 出题加成
        /// </summary>
        QuizA = 1002,

        /// <summary>
        /// 探索加成
        /// </summary>
        SearchA = 1003,

        /// <summary>
        /// 人物加成
        /// </summary>
        Figure1 = 1101,
        /// <summary>
        /// Figure1 to Figure5 use codes 1101 to 1105, which equal 1100 plus 1 to 5. That lines up
        /// with the 1 to 5 range of FigureKind, so the two sets need to stay the same size.
        /// </summary>
        Figure2 = 1102,
        Figure3 = 1103,
        Figure4 = 1104,
        Figure5 = 1105,

        /// <summary>
        /// 等级加成
        /// </summary>
        PowerR = 10008,

        /// <summary>
        /// 人口加成
        /// </summary>
        WcountR = 10010,

        /// <summary>
        /// 被动加成
        /// </summary>
        BcountR = 10011,

        /// <summary>
        /// 获取食物加成
        /// </summary>
        ObtfoodR = 10012,

        /// <summary>
        /// 食物消耗加成
        /// </summary>
        UsefoodR = 10013,

        /// <summary>
        /// 医术加成
        /// </summary>
        MedicalR = 10014,
        /// <summary>
        /// 生育加成
        /// </summary>
        BornCountR = 10018,

        /// <summary>
        /// 威望减益
        /// </summary>
        ReputeDR = 10103,

        /// <summary>
        /// 体力减益
        /// </summary>
        PhysicDR = 10104,

        /// <summary>
        /// 智慧减益
        /// </summary>
        WisdomDR = 10105,

        /// <summary>
        /// 探索减益
        /// </summary>
        SearchDR = 10106,

        /// <summary>
        /// 战斗减益
        /// </summary>
        TrainDR = 10107,

        /// <summary>
        /// 生育减益
        /// </summary>
        TalentDR = 10109,

        /// <summary>
        /// 城市吸收率减益
        /// </summary>
        CimpactDR = 10115,

        /// <summary>
        /// 可进行任意研究
        /// </summary>
        StudyDR1 = 10201,
        /// <summary>
        /// EffectType codes follow a fixed layout. A D member adds 100 to its base code, so Repute
        /// 3 becomes ReputeD 103. An R member adds 10000 to the code it extends: Power 8 becomes
        /// PowerR 10008, ReputeD 103 becomes ReputeDR 10103, and FoodA 1001 becomes FoodAR 11001.
        /// StudyDR1 to StudyDR9 fill 10201 to 10209 the same way. Every value is explicit, so
        /// reordering members keeps their numbers. A new member must take a code that is still
        /// free, or two names will share one value.
        /// </summary>
        StudyDR2 = 10202,
        StudyDR3 = 10203,
        StudyDR4 = 10204,
        StudyDR5 = 10205,
        StudyDR6 = 10206,
        StudyDR7 = 10207,
        StudyDR8 = 10208,
        StudyDR9 = 10209,

        /// <summary>
        /// 食用效果
        /// </summary>
        FoodAR = 11001,

        /// <summary>
        /// 出题效果
        /// </summary>
        QuizAR = 11002,

        /// <summary>
        /// 探索效果
        /// </summary>
        SearchAR = 11003
    }
    
    /// <summary>
    /// 结局类型
    /// </summary>
    public enum EndingType
    {
        /// <summary>
        /// 战斗
        /// </summary>
        Fight = 1,

        /// <summary>
        /// 天灾
        /// </summary>
        Behit = 2,

        /// <summary>
        /// 洪水
        /// </summary>
        Flood = 3
    }

    /// <summary>
    /// 人物类型
    /// </summary>
    public enum FigureKind
    {
        /// <summary>
        /// 首领
        /// </summary>
        Chief = 1,

        /// <summary>
        /// 巫师
        /// </summary>
        Witch = 2,

        /// <summary>
        /// 女子
        /// </summary>
        Wife = 3,

        /// <summary>
        /// 少年
        /// </summary>
        Child = 4,

        /// <summary>
        /// 村民
        /// </summary>
        People = 5
    }

    /// <summary>
    /// Values are explicit and start at 1, so zero is not a valid GoodsType. These numbers are
    /// separate from EffectType, where Physic is 4 and not 1.
    /// </summary>
    public enum GoodsType
    {
        Physic = 1,

        Wisdom = 2,

        Medical = 3,

        Search = 4,

        Hunt = 5,

        Collect = 6,

        Breed = 7,

        Farming = 8
    }

    /// <summary>
    /// 获取食物的类型
    /// </summary>
    public enum SourceType
    {
        /// <summary>
        /// 无
        /// </summary>
        None = 0,

        /// <summary>
        /// 通过研究获得
        /// </summary>
        Study = 1,

        /// <summary>
        /// 通过探索获得
        /// </summary>
        Search = 2,

        /// <summary>
        /// 通过交易获得
        /// </summary>
        Swap = 3,

        /// <summary>
        /// 通过赠予获得
        /// </summary>
        Give = 4,

        /// <summary>
        /// 通过劫掠获得
        /// </summary>
        Snatch = 5,
    }
    /// <summary>
    /// 性别
    /// </summary>
    public static class Sex
    {
        public const int Male = 0;
    }
    /// <summary>
    /// 工作领域
    /// </summary>
    public enum AllocType
    {
        Singing = 1,
        Casting = 2,
        Joiner = 3,
        Healer = 4,
        Searcher = 5
    }
}
