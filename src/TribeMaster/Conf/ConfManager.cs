/*
 * Loads the game's JSON configuration tables from Unity Resources into one shared, lazily created
 * instance and answers range and random lookups against them. Callers take Instance, call Init,
 * and then read the public collections directly or through the Get and Rand helpers. Init runs one
 * private loader per table in a fixed order. Each loader loads a TextAsset under Config/ and
 * decodes it with MiniJson into an ArrayList of Hashtables. It turns each row into a typed object,
 * a string or an int, and stores it in a list, a keyed dictionary or nested dictionaries grouped
 * by a row field. The lookup helpers scan those collections for the row whose inclusive bounds
 * contain a given value.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace TribeMaster.Conf
{
	//配置表管理模块
	public class ConfManager
	{
		/// <summary>
		/// Holds the single shared instance. It stays null until Instance is first read, and
		/// nothing in this class resets it, so every caller sees the same tables.
		/// </summary>
		private static ConfManager _instance;

		//BornPlot - 开局天命
		public List<string> BornPlots = new List<string> ();
		//BornItem - 开局物品
		public Dictionary<int, BornItem> BornItems = new Dictionary<int, BornItem> ();
		//BornDesc - 开局简介
		public Dictionary<int, List<BornDesc>> BornDescs = new Dictionary<int, List<BornDesc>> ();
		//BornRand - 开局随机(开局部族)
		public Dictionary<int, List<BornRand>> BornRands = new Dictionary<int, List<BornRand>> ();

		//PopupInfo - 弹窗信息
		public Dictionary<string, PopupInfo> PopupInfos = new Dictionary<string, PopupInfo> ();

		//GlobalInfo - 全局信息
		public Dictionary<string, int> GlobalInfos = new Dictionary<string, int> ();
		//ShowInfo - 显示信息
		public Dictionary<string, string> ShowInfos = new Dictionary<string, string> ();
		//ShowDate - 时间文字
		public Dictionary<int, string> ShowDates = new Dictionary<int, string> ();
		//ShowYear - 年份文字
		public Dictionary<int, string> ShowYears = new Dictionary<int, string> ();

		//TriggerFixed - 固定事件触发(固定日期)
		public List<TriggerFixed> TriggerFixeds = new List<TriggerFixed> ();
		//TriggerRand1 - 随机事件触发(每年随机月份)
		public List<TriggerRand1> TriggerRand1s = new List<TriggerRand1> ();
		//TriggerRand2 - 随机事件触发(每月随机日期)
		public List<TriggerRand2> TriggerRand2s = new List<TriggerRand2> ();

		//TribeName - 部族名称
		public List<string> TribeNames = new List<string> ();
		//TribeItem - 部族元素
		public Dictionary<string, TribeItem> TribeItems = new Dictionary<string, TribeItem> ();
		//TribeLevel - 部族规模
		public Dictionary<int, TribeLevel> TribeLevels = new Dictionary<int, TribeLevel> ();
		//TribeFortune - 部族气运
		public List<TribeFortune> TribeFortunes = new List<TribeFortune> ();
		//TribeRepute - 部族名声
		public List<TribeRepute> TribeReputes = new List<TribeRepute> ();
		//TribeImpact - 部族影响
		public List<TribeImpact> TribeImpacts = new List<TribeImpact> ();
		//TribePhysic - 部族体格
		public List<TribePhysic> TribePhysics = new List<TribePhysic> ();
		//TribeWisdom - 部族智识
		public List<TribeWisdom> TribeWisdoms = new List<TribeWisdom> ();
		//TribeTrain - 部族武备
		public List<TribeTrain> TribeTrains = new List<TribeTrain> ();

		//FigureName - 人物名称
		public List<string> FigureNames = new List<string> ();
		//FigureItem - 人物元素
		public Dictionary<int, FigureItem> FigureItems = new Dictionary<int, FigureItem> ();
		//FigureType - 人物类型
		public Dictionary<int, FigureType> FigureTypes = new Dictionary<int, FigureType> ();

		//SectionAge - 年龄段
		public Dictionary<int, SectionAge> SectionAges = new Dictionary<int, SectionAge> ();
		//SectionFood - 食物判定
		public List<SectionFood> SectionFoods = new List<SectionFood> ();
		//SectionQuiz - 知识判定
		public List<SectionQuiz> SectionQuizs = new List<SectionQuiz> ();

		//FieldItem - 方向
		public Dictionary<int, FieldItem> FieldItems = new Dictionary<int, FieldItem> ();
		//FieldTech - 细节
		public Dictionary<int, FieldTech> FieldTech1s = new Dictionary<int, FieldTech> ();
		//FieldTech - 细节
		public Dictionary<int, List<FieldTech>> FieldTech2s = new Dictionary<int, List<FieldTech>> ();

		//GoodsItem - 物品
		public Dictionary<int, GoodsItem> GoodsItem1s = new Dictionary<int, GoodsItem> ();
		//GoodsItem - 物品
		public Dictionary<int, List<GoodsItem>> GoodsItem2s = new Dictionary<int, List<GoodsItem>> ();

		//SocialItem - 交往元素
		public Dictionary<string, SocialItem> SocialItems = new Dictionary<string, SocialItem> ();
		//SocialCalc - 交往计算
		public Dictionary<int, List<SocialCalc>> SocialCalcs = new Dictionary<int, List<SocialCalc>> ();
		//SocialHelp - 交往帮助
		public Dictionary<int, List<SocialHelp>> SocialHelps = new Dictionary<int, List<SocialHelp>> ();
		//SocialBack - 交往回调
		public Dictionary<string, Dictionary<int, List<SocialBack>>> SocialBacks = new Dictionary<string, Dictionary<int, List<SocialBack>>> ();
		//SocialAsset - 交往资产
		public Dictionary<int, SocialAsset> SocialAssets = new Dictionary<int, SocialAsset> ();
		//SocialHandle - 交往附加选项(进攻/结盟/解盟)
		public Dictionary<string, SocialHandle> SocialHandles = new Dictionary<string, SocialHandle> ();
		//SocialAttack - 交往武力判定
		public List<SocialAttack> SocialAttacks = new List<SocialAttack> ();

		//OddityItem - 竞技项目
		public Dictionary<int, OddityItem> OddityItems = new Dictionary<int, OddityItem> ();

		//BehitItem - 受伤判定项目
		public Dictionary<int, BehitItem> BehitItems = new Dictionary<int, BehitItem> ();
		//BehitLoss - 受伤判定伤亡
		public Dictionary<int, List<BehitLoss>> BehitLosss = new Dictionary<int, List<BehitLoss>> ();

		//BeastItem - 猎获物品
		public Dictionary<int, BeastItem> BeastItem1s = new Dictionary<int, BeastItem> ();
		//BeastItem - 猎获物品
		public Dictionary<int, List<BeastItem>> BeastItem2s = new Dictionary<int, List<BeastItem>> ();
		//BeastKind - 猎获种类
		public Dictionary<int, BeastKind> BeastKinds = new Dictionary<int, BeastKind> ();
		//BeastFight - 猎获战斗
		public Dictionary<int, Dictionary<int, List<BeastFight>>> BeastFights = new Dictionary<int, Dictionary<int, List<BeastFight>>> ();

		//FightDesc - 战斗描述, 战斗类型点数对照
		public Dictionary<string, string> FightDescs = new Dictionary<string, string> ();
		//FightType - 战斗类型
		public Dictionary<int, FightType> FightTypes = new Dictionary<int, FightType> ();
		//FightCalc - 战斗计算
		public Dictionary<int, List<FightCalc>> FightCalcs = new Dictionary<int, List<FightCalc>> ();
		//FightGain - 战斗收获
		public Dictionary<int, List<FightGain>> FightGains = new Dictionary<int, List<FightGain>> ();

		//OfferItem - 操作项目
		public Dictionary<int, OfferItem> OfferItem1s = new Dictionary<int, OfferItem> ();
		//OfferItem - 操作项目
		public List<OfferItem> OfferItem2s = new List<OfferItem> ();
		//EventCalc - 事件计算
		public Dictionary<string, List<EventCalc>> EventCalcs = new Dictionary<string, List<EventCalc>> ();
		//EventBack - 事件结果
		public Dictionary<string, Dictionary<int, List<EventBack>>> EventBacks = new Dictionary<string, Dictionary<int, List<EventBack>>> ();

		//PolicyItem - 政策元素
		public Dictionary<int, PolicyItem> PolicyItem1s = new Dictionary<int, PolicyItem> ();
		//PolicyItem - 政策元素
		public List<PolicyItem> PolicyItem2s = new List<PolicyItem> ();
		//PolicyOpt - 政策选项
		public Dictionary<int, Dictionary<int, PolicyOpt>> PolicyOpts = new Dictionary<int, Dictionary<int, PolicyOpt>> ();

		//来源元素
		public Dictionary<int, SourceItem> SourceItems = new Dictionary<int, SourceItem> ();

		/// <summary>
		/// Active rows keyed by their id field, filled by InitActiveItem. When two rows share an
		/// id, the later one replaces the earlier.
		/// </summary>
		public Dictionary<int, ActiveItem> ActiveItems = new Dictionary<int, ActiveItem> ();
		/// <summary>
		/// Active function rows keyed by their func string, filled by InitActiveFunc. When two rows
		/// share a func value, the later one wins.
		/// </summary>
		public Dictionary<string, ActiveFunc> ActiveFuncs = new Dictionary<string, ActiveFunc> ();

		//广告行为元素
		public Dictionary<int, AdvertKind> AdvertKinds = new Dictionary<int, AdvertKind> ();

		//ChildCalc - 生育计算
		public Dictionary<int, Dictionary<int, Dictionary<int, ChildCalc>>> ChildCalcs = new Dictionary<int, Dictionary<int, Dictionary<int, ChildCalc>>> ();

		//DeathAgine - 死亡计算(年龄)
		public List<DeathAgine> DeathAgines = new List<DeathAgine> ();

		//RandomGoods - 物品计算(随机物品)
		public Dictionary<int, List<RandomGoods>> RandomGoodss = new Dictionary<int, List<RandomGoods>> ();

		//RandomTribe1 - 部族计算(名声)
		public Dictionary<int, List<RandomTribe1>> RandomTribe1s = new Dictionary<int, List<RandomTribe1>> ();
		//RandomFigure1 - 人物计算(年龄)
		public List<RandomFigure1> RandomFigure1s = new List<RandomFigure1> ();
		//RandomFigure2 - 人物计算(领域)
		public Dictionary<int, List<RandomFigure2>> RandomFigure2s = new Dictionary<int, List<RandomFigure2>> ();
		//RandomFigure3 - 人物计算(天赋)
		public Dictionary<int, List<RandomFigure3>> RandomFigure3s = new Dictionary<int, List<RandomFigure3>> ();
		//RandomPeople1 - 人数计算(人数)
		public Dictionary<int, List<RandomPeople1>> RandomPeople1s = new Dictionary<int, List<RandomPeople1>> ();
		//RandomPeople2 - 人数计算(年龄与性别)
		public Dictionary<int, List<RandomPeople2>> RandomPeople2s = new Dictionary<int, List<RandomPeople2>> ();

		//RandomBeast - 部族猎获信息
		public Dictionary<int, List<RandomBeast>> RandomBeasts = new Dictionary<int, List<RandomBeast>> ();
		//AnimalMove - 动物移动信息
		public Dictionary<int, List<AnimalMove>> AnimalMoves = new Dictionary<int, List<AnimalMove>> ();

		//AchievKind - 成就种类
		public Dictionary<int, AchievKind> AchievKind1s = new Dictionary<int, AchievKind> ();
		//AchievKind - 成就种类
		public Dictionary<int, List<AchievKind>> AchievKind2s = new Dictionary<int, List<AchievKind>> ();
		//AchievKind - 成就种类
		public List<AchievKind> AchievKind3s = new List<AchievKind> ();
		//AchievItem - 成就事件
		public Dictionary<int, AchievItem> AchievItem1s = new Dictionary<int, AchievItem> ();
		//AchievItem - 成就事件(格式化统计)
		public Dictionary<int, List<AchievItem>> AchievItem2s = new Dictionary<int, List<AchievItem>> ();

		//LegendItem - 成就事迹(轮换事记显示)
		public List<LegendItem> LegendItem1s = new List<LegendItem> ();
		//LegendItem - 成就事迹(格式化统计)
		public Dictionary<int, LegendItem> LegendItem2s = new Dictionary<int, LegendItem> ();

		//AssistItem - 辅助表信息
		public Dictionary<string, AssistItem> AssistItems = new Dictionary<string, AssistItem> ();

		//EndingItem - 终局元素
		public Dictionary<int, EndingItem> EndingItems = new Dictionary<int, EndingItem> ();
		//EndingFlood - 终局洪水
		public Dictionary<int, List<EndingFlood>> EndingFloods = new Dictionary<int, List<EndingFlood>> ();
		//EndingWarn - 终局预天
		public Dictionary<int, EndingWarn> EndingWarns = new Dictionary<int, EndingWarn> ();

		//单例模式 (实例化)
		public static ConfManager Instance {
			// Creates the instance only on first access. The field initializers leave every
			// collection empty, so callers must still run Init before any table holds data.
			get {
				if (ConfManager._instance == null) {
					ConfManager._instance = new ConfManager ();
				}
				return ConfManager._instance;
			}
		}

		/// <summary>
		/// Private, so Instance is the only way to get an object. The constructor loads nothing
		/// itself.
		/// </summary>
		private ConfManager ()
		{
		}

		/// <summary>
		/// Fills every table by calling each loader once, in the listed order. Loaders write into
		/// the existing collections without clearing them. A second Init therefore appends every
		/// list-backed row again and lengthens the grouped lists, while single-key dictionaries
		/// only replace entries by key. A missing resource or a file that does not decode to a JSON
		/// array makes that loader throw, which stops Init and leaves every later table empty.
		/// </summary>
		public void Init ()
		{
			// The first group covers start-of-game data. Plot strings and item rows come before
			// the description and random rows that are grouped per level or id.
			InitBornPlot ();
			InitBornItem ();
			InitBornDesc ();
			InitBornRand ();
			InitPopupInfo ();
			InitGlobalInfo ();
			InitShowInfo ();
			InitShowDate ();
			InitShowYear ();
			InitTriggerFixed ();
			InitTriggerRand1 ();
			InitTriggerRand2 ();
			InitTribeName ();
			InitTribeItem ();
			InitTribeLevel ();
			InitTribeFortune ();
			InitTribeRepute ();
			InitTribeImpact ();
			InitTribePhysic ();
			InitTribeWisdom ();
			InitTribeTrain ();
			InitFigureName ();
			InitFigureItem ();
			InitFigureType ();
			InitSectionAge ();
			InitSectionFood ();
			InitSectionQuiz ();
			InitFieldItem ();
			InitFieldTech ();
			InitGoodsItem ();
			InitSocialItem ();
			InitSocialCalc ();
			InitSocialHelp ();
			InitSocialBack ();
			// InitBehitLoss is called among the social loaders and runs earlier than InitBehitItem
			// further down. Each loader body shown writes only its own collection.
			InitBehitLoss ();
			InitSocialAsset ();
			InitSocialHandle ();
			InitSocialAttack ();
			InitOddityItem ();
			InitBehitItem ();
			InitBeastItem ();
			InitBeastKind ();
			// InitRandomBeast sits with the beast loaders even though its rows are grouped by
			// fortune like the other random tables loaded later.
			InitRandomBeast ();
			InitBeastFight ();
			InitFightDesc ();
			InitFightType ();
			InitFightCalc ();
			InitFightGain ();
			InitOfferItem ();
			InitEventCalc ();
			InitEventBack ();
			InitPolicyItem ();
			InitPolicyOpt ();
			InitSourceItem ();
			InitActiveItem ();
			InitActiveFunc ();
			InitAdvertKind ();
			InitChildCalc ();
			InitDeathAgine ();
			InitRandomGoods ();
			InitRandomTribe1 ();
			InitRandomFigure1 ();
			InitRandomFigure2 ();
			InitRandomFigure3 ();
			InitRandomPeople1 ();
			InitRandomPeople2 ();
			InitAnimalMove ();
			InitAchievKind ();
			InitAchievItem ();
			InitLegendItem ();
			InitAssistItem ();
			InitEndingItem ();
			InitEndingFlood ();
			InitEndingWarn ();
		}

		/// <summary>
		/// Returns an integer from min up to but not including max, as UnityEngine.Random.Range
		/// does for ints, and returns min when the bounds are equal. A caller that needs max itself
		/// must pass max + 1, as RandTribeCount does.
		/// </summary>
		public int Random (int min, int max)
		{
			return UnityEngine.Random.Range (min, max);
		}

		/// <summary>
		/// Float overload. Unlike the int version, the result may equal either bound, because
		/// UnityEngine.Random.Range treats the float maximum as inclusive.
		/// </summary>
		public float Random (float min, float max)
		{
			return UnityEngine.Random.Range (min, max);
		}

		/// <summary>
		/// Draws a count for a size level from that level's new_down to new_up range, with both
		/// ends included. For example, new_down 2 and new_up 4 call Random(2, 5) and yield 2, 3 or
		/// 4.
		/// </summary>
		public int RandTribeCount (int level)
		{
			// An unknown level yields 0 instead of throwing a KeyNotFoundException from the
			// indexer below.
			if (!TribeLevels.ContainsKey (level)) {
				return 0;
			}
			TribeLevel tribeLevel = TribeLevels [level];
			// Adding one makes new_up reachable, because the int overload of Random excludes its
			// upper bound.
			return Random (tribeLevel.new_down, tribeLevel.new_up + 1);
		}

		/// <summary>
		/// Rolls a 0 or 1 for one person using the male_rate of the age section whose id equals
		/// type. An unknown type returns 0 without rolling.
		/// </summary>
		public int RandPeopleSex (int type)
		{
			if (!SectionAges.ContainsKey (type)) {
				return 0;
			}
			SectionAge sectionAge = SectionAges [type];
			// Random(0, 100) gives 0 to 99, so the result is 0 with a chance of male_rate percent
			// and 1 otherwise. For example, male_rate 55 sends rolls 0 to 54 to 0 and rolls 55 to
			// 99 to 1. A male_rate of 0 always gives 1, and 100 or more always gives 0.
			if (Random (0, 100) >= sectionAge.male_rate) {
				return 1;
			}
			return 0;
		}

		/// <summary>
		/// Finds the tribe level whose down_limit to up_limit range, both ends inclusive, contains
		/// value, scanning TribeLevels.Values. If no range matches, it returns the first row the
		/// enumeration yielded, and only an empty table gives null. For example, ranges 0-9 and
		/// 10-49 with value 25 return the 10-49 row.
		/// </summary>
		public TribeLevel GetTribeLevel (int value)
		{
			TribeLevel tribeLevel = null;
			foreach (TribeLevel item in TribeLevels.Values) {
				// Remembers the first row seen, so a value outside every range still gets a result
				// rather than null.
				if (tribeLevel == null)
					tribeLevel = item;
				// When ranges overlap, the row reached first in the scan wins, and the break stops
				// the search there.
				if (item.up_limit >= value && item.down_limit <= value) {
					tribeLevel = item;
					break;
				}
			}
			return tribeLevel;
		}

		/// <summary>
		/// Runs the same inclusive range search over TribeFortunes in file order, bounded by
		/// down_fortune and up_fortune. With rows 0-20, 21-50 and 51-100, value 35 returns the
		/// 21-50 row. Value -5 matches nothing and falls back to the 0-20 row because it comes
		/// first in the list.
		/// </summary>
		public TribeFortune GetTribeFortune (int value)
		{
			TribeFortune tribeFortune = null;
			foreach (TribeFortune item in TribeFortunes) {
				if (tribeFortune == null)
					tribeFortune = item;
				if (item.up_fortune >= value && item.down_fortune <= value) {
					tribeFortune = item;
					break;
				}
			}
			return tribeFortune;
		}

		/// <summary>
		/// Searches TribeReputes in file order for the first row with down_repute &lt;= value &lt;=
		/// up_repute. A value in no range gets the first row, and an empty list gets null.
		/// </summary>
		public TribeRepute GetTribeRepute (int value)
		{
			TribeRepute tribeRepute = null;
			foreach (TribeRepute item in TribeReputes) {
				if (tribeRepute == null)
					tribeRepute = item;
				if (item.up_repute >= value && item.down_repute <= value) {
					tribeRepute = item;
					break;
				}
			}
			return tribeRepute;
		}

		/// <summary>
		/// Uses the same pattern on down_impact and up_impact over TribeImpacts. Reordering rows in
		/// tribe_impact changes both which overlapping row wins and which row serves as the
		/// fallback.
		/// </summary>
		public TribeImpact GetTribeImpact (int value)
		{
			TribeImpact tribeImpact = null;
			foreach (TribeImpact item in TribeImpacts) {
				if (tribeImpact == null)
					tribeImpact = item;
				if (item.up_impact >= value && item.down_impact <= value) {
					tribeImpact = item;
					break;
				}
			}
			return tribeImpact;
		}

		/// <summary>
		/// Maps a physic value to the first TribePhysic row whose inclusive down_physic to
		/// up_physic range holds it. If no range holds it, the first row is returned, and an empty
		/// list returns null.
		/// </summary>
		public TribePhysic GetTribePhysic (int value)
		{
			TribePhysic tribePhysic = null;
			foreach (TribePhysic item in TribePhysics) {
				if (tribePhysic == null)
					tribePhysic = item;
				if (item.up_physic >= value && item.down_physic <= value) {
					tribePhysic = item;
					break;
				}
			}
			return tribePhysic;
		}

		/// <summary>
		/// Maps a wisdom value through TribeWisdoms with inclusive down_wisdom and up_wisdom
		/// bounds. It falls back to the first row and returns null only for an empty list.
		/// </summary>
		public TribeWisdom GetTribeWisdom (int value)
		{
			TribeWisdom tribeWisdom = null;
			foreach (TribeWisdom item in TribeWisdoms) {
				if (tribeWisdom == null)
					tribeWisdom = item;
				if (item.up_wisdom >= value && item.down_wisdom <= value) {
					tribeWisdom = item;
					break;
				}
			}
			return tribeWisdom;
		}

		/// <summary>
		/// Maps a value through TribeTrains with inclusive down_train and up_train bounds. It has
		/// the same first-row fallback and null only when the list is empty.
		/// </summary>
		public TribeTrain GetTribeTrain (int value)
		{
			TribeTrain tribeTrain = null;
			foreach (TribeTrain item in TribeTrains) {
				if (tribeTrain == null)
					tribeTrain = item;
				if (item.up_train >= value && item.down_train <= value) {
					tribeTrain = item;
					break;
				}
			}
			return tribeTrain;
		}

		/// <summary>
		/// Applies the same inclusive range search to SocialAttacks using down_limit and up_limit.
		/// The list keeps file order, so the first file row is the fallback for a value outside
		/// every range.
		/// </summary>
		public SocialAttack GetSocialAttack (int value)
		{
			SocialAttack socialAttack = null;
			foreach (SocialAttack item in SocialAttacks) {
				if (socialAttack == null)
					socialAttack = item;
				if (item.up_limit >= value && item.down_limit <= value) {
					socialAttack = item;
					break;
				}
			}
			return socialAttack;
		}

		/// <summary>
		/// Matches two ranges at once: value against down_limit to up_limit, and physic against
		/// down_physic to up_physic, with all bounds inclusive. A row qualifies only if both ranges
		/// hold their inputs. Otherwise the first row in the list is returned, or null for an empty
		/// list. For example, value 0.5 with physic 3 skips a row limited to 0-1 with physic 5-9
		/// and takes the next row whose ranges cover both.
		/// </summary>
		public SectionFood GetSectionFood (float value, int physic)
		{
			SectionFood sectionFood = null;
			foreach (SectionFood item in SectionFoods) {
				if (sectionFood == null)
					sectionFood = item;
				if (item.up_limit >= value && item.down_limit <= value && item.up_physic >= physic && item.down_physic <= physic) {
					sectionFood = item;
					break;
				}
			}
			return sectionFood;
		}

		/// <summary>
		/// Uses the same two-range match as GetSectionFood, with wisdom checked against down_wisdom
		/// and up_wisdom. It falls back to the first row when no row covers both inputs.
		/// </summary>
		public SectionQuiz GetSectionQuiz (float value, int wisdom)
		{
			SectionQuiz sectionQuiz = null;
			foreach (SectionQuiz item in SectionQuizs) {
				if (sectionQuiz == null)
					sectionQuiz = item;
				if (item.up_limit >= value && item.down_limit <= value && item.up_wisdom >= wisdom && item.down_wisdom <= wisdom) {
					sectionQuiz = item;
					break;
				}
			}
			return sectionQuiz;
		}

		/// <summary>
		/// Returns the first fight type whose inclusive down_ratio to up_ratio range holds value.
		/// Unlike the tribe lookups, it has no fallback and returns null when nothing matches, so
		/// callers must handle null. For example, ratio 1.5 with ranges 0-1 and 1-2 gets the second
		/// row. A ratio of exactly 1 fits both, so it gets whichever row the dictionary enumeration
		/// reaches first.
		/// </summary>
		public FightType GetFightType (float value)
		{
			foreach (FightType item in FightTypes.Values) {
				if (item.down_ratio <= value && item.up_ratio >= value) {
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// Picks the first row in file order whose inclusive down_medical to up_medical range
		/// contains value. It returns null when no range does, since there is no first-row fallback
		/// here.
		/// </summary>
		public DeathAgine GetDeathAgine (int value)
		{
			foreach (DeathAgine deathAgine in DeathAgines) {
				if (deathAgine.down_medical <= value && deathAgine.up_medical >= value) {
					return deathAgine;
				}
			}
			return null;
		}

		/// <summary>
		/// Keeps only each row's content text, in file order, with duplicates kept. A row without a
		/// content field makes ToString throw on the null the Hashtable returns.
		/// </summary>
		private void InitBornPlot ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/born_plot");
			// MiniJson returns a plain object. The cast yields null unless the file's top level is
			// a JSON array, and the foreach over null then throws.
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				// A row that is not a JSON object becomes null here and fails on the indexer in
				// the next line.
				Hashtable hashtable = obj as Hashtable;
				BornPlots.Add (hashtable ["content"].ToString ());
			}
		}

		/// <summary>
		/// Indexes born items by id. A repeated id keeps the row that appears later in the file.
		/// </summary>
		private void InitBornItem ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/born_item");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				BornItem bornItem = new BornItem (obj as Hashtable);
				BornItems [bornItem.id] = bornItem;
			}
		}

		/// <summary>
		/// Groups descriptions by level, keeping file order within each group, so any number of
		/// rows may share a level.
		/// </summary>
		private void InitBornDesc ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/born_desc");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				BornDesc bornDesc = new BornDesc (obj as Hashtable);
				if (!BornDescs.ContainsKey (bornDesc.level)) {
					BornDescs [bornDesc.level] = new List<BornDesc> ();
				}
				BornDescs [bornDesc.level].Add (bornDesc);
			}
		}

		/// <summary>
		/// Groups rows by id instead of keeping one row per id. Every row with the same id joins
		/// one list in file order.
		/// </summary>
		private void InitBornRand ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/born_rand");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				BornRand bornRand = new BornRand (obj as Hashtable);
				if (!BornRands.ContainsKey (bornRand.id)) {
					BornRands [bornRand.id] = new List<BornRand> ();
				}
				BornRands [bornRand.id].Add (bornRand);
			}
		}

		/// <summary>
		/// Indexes popup rows by their key string. The later of two rows with the same key wins.
		/// </summary>
		private void InitPopupInfo ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/popup_info");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				PopupInfo popupInfo = new PopupInfo (obj as Hashtable);
				PopupInfos [popupInfo.key] = popupInfo;
			}
		}

		/// <summary>
		/// Stores each key with its value parsed as an int. The value's text must be a whole
		/// number, or int.Parse throws and the load stops.
		/// </summary>
		private void InitGlobalInfo ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/global_info");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				Hashtable hashtable = obj as Hashtable;
				GlobalInfos [hashtable ["key"].ToString ()] = int.Parse (hashtable ["value"].ToString ());
			}
		}

		/// <summary>
		/// Maps each key to its value text. A repeated key keeps the later value.
		/// </summary>
		private void InitShowInfo ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/show_info");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				Hashtable hashtable = obj as Hashtable;
				ShowInfos [hashtable ["key"].ToString ()] = hashtable ["value"].ToString ();
			}
		}

		/// <summary>
		/// Keys each text by its num field parsed as an int. A num that does not parse throws, and
		/// a repeated num keeps the later text.
		/// </summary>
		private void InitShowDate ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/show_date");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				Hashtable hashtable = obj as Hashtable;
				ShowDates [int.Parse (hashtable ["num"].ToString ())] = hashtable ["value"].ToString ();
			}
		}

		/// <summary>
		/// Keys each text by its year field parsed as an int. This behaves like InitShowDate, with
		/// the later row winning on duplicates.
		/// </summary>
		private void InitShowYear ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/show_year");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				Hashtable hashtable = obj as Hashtable;
				ShowYears [int.Parse (hashtable ["year"].ToString ())] = hashtable ["value"].ToString ();
			}
		}

		/// <summary>
		/// Appends every fixed trigger row in file order. Nothing is keyed here, so duplicate rows
		/// stay as separate entries.
		/// </summary>
		private void InitTriggerFixed ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/trigger_fixed");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				TriggerFixed triggerFixed = new TriggerFixed (obj as Hashtable);
				TriggerFixeds.Add (triggerFixed);
			}
		}

		/// <summary>
		/// Appends every TriggerRand1 row in file order without keying or deduplicating.
		/// </summary>
		private void InitTriggerRand1 ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/trigger_rand1");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				TriggerRand1 randTrigger = new TriggerRand1 (obj as Hashtable);
				TriggerRand1s.Add (randTrigger);
			}
		}

		/// <summary>
		/// Appends every TriggerRand2 row in file order, with the same unkeyed list handling as
		/// TriggerRand1.
		/// </summary>
		private void InitTriggerRand2 ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/trigger_rand2");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				TriggerRand2 randTrigger = new TriggerRand2 (obj as Hashtable);
				TriggerRand2s.Add (randTrigger);
			}
		}

		/// <summary>
		/// Collects the name field of each row in file order. Repeated names are kept as separate
		/// entries.
		/// </summary>
		private void InitTribeName ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/tribe_name");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				Hashtable hashtable = obj as Hashtable;
				TribeNames.Add (hashtable ["name"].ToString ());
			}
		}

		/// <summary>
		/// Indexes tribe rows by their name field. The later of two rows with the same name wins.
		/// </summary>
		private void InitTribeItem ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/tribe_item");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				TribeItem tribeItem = new TribeItem (obj as Hashtable);
				TribeItems [tribeItem.name] = tribeItem;
			}
		}

		/// <summary>
		/// Indexes levels by their level field. RandTribeCount reads this dictionary by key, and
		/// GetTribeLevel scans its values by range.
		/// </summary>
		private void InitTribeLevel ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/tribe_level");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				TribeLevel tribeLevel = new TribeLevel (obj as Hashtable);
				TribeLevels [tribeLevel.level] = tribeLevel;
			}
		}

		/// <summary>
		/// Keeps fortune rows in file order. That order decides both which overlapping range
		/// GetTribeFortune picks and which row is its fallback.
		/// </summary>
		private void InitTribeFortune ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/tribe_fortune");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				TribeFortune tribeFortune = new TribeFortune (obj as Hashtable);
				TribeFortunes.Add (tribeFortune);
			}
		}

		/// <summary>
		/// Keeps repute rows in file order for GetTribeRepute, whose fallback is the first row read
		/// here.
		/// </summary>
		private void InitTribeRepute ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/tribe_repute");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				TribeRepute tribeRepute = new TribeRepute (obj as Hashtable);
				TribeReputes.Add (tribeRepute);
			}
		}

		/// <summary>
		/// Keeps impact rows in file order for GetTribeImpact's first-match scan.
		/// </summary>
		private void InitTribeImpact ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/tribe_impact");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				TribeImpact tribeImpact = new TribeImpact (obj as Hashtable);
				TribeImpacts.Add (tribeImpact);
			}
		}

		/// <summary>
		/// Keeps physic rows in file order for GetTribePhysic's first-match scan and first-row
		/// fallback.
		/// </summary>
		private void InitTribePhysic ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/tribe_physic");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				TribePhysic tribePhysic = new TribePhysic (obj as Hashtable);
				TribePhysics.Add (tribePhysic);
			}
		}

		/// <summary>
		/// Keeps wisdom rows in file order, which is the order GetTribeWisdom scans.
		/// </summary>
		private void InitTribeWisdom ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/tribe_wisdom");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				TribeWisdom tribeWisdom = new TribeWisdom (obj as Hashtable);
				TribeWisdoms.Add (tribeWisdom);
			}
		}

		/// <summary>
		/// Keeps train rows in file order, which is the order GetTribeTrain scans.
		/// </summary>
		private void InitTribeTrain ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/tribe_train");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				TribeTrain tribeTrain = new TribeTrain (obj as Hashtable);
				TribeTrains.Add (tribeTrain);
			}
		}

		/// <summary>
		/// Collects the name field of each row in file order, keeping duplicates.
		/// </summary>
		private void InitFigureName ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/figure_name");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				Hashtable hashtable = obj as Hashtable;
				FigureNames.Add (hashtable ["name"].ToString ());
			}
		}

		/// <summary>
		/// Indexes figure rows by id. A repeated id keeps the later row.
		/// </summary>
		private void InitFigureItem ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/figure_item");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				FigureItem figureItem = new FigureItem (obj as Hashtable);
				FigureItems [figureItem.id] = figureItem;
			}
		}

		/// <summary>
		/// Indexes figure types by their type field. The later row wins on a repeated type.
		/// </summary>
		private void InitFigureType ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/figure_type");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				FigureType figureType = new FigureType (obj as Hashtable);
				FigureTypes [figureType.type] = figureType;
			}
		}

		/// <summary>
		/// Indexes age sections by id. RandPeopleSex looks sections up here using its type argument
		/// as the key.
		/// </summary>
		private void InitSectionAge ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/section_age");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				SectionAge sectionAge = new SectionAge (obj as Hashtable);
				SectionAges [sectionAge.id] = sectionAge;
			}
		}

		/// <summary>
		/// Keeps food rows in file order. GetSectionFood returns the first row whose two ranges
		/// both match, so row order matters when ranges overlap.
		/// </summary>
		private void InitSectionFood ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/section_food");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				SectionFood sectionFood = new SectionFood (obj as Hashtable);
				SectionFoods.Add (sectionFood);
			}
		}

		/// <summary>
		/// Keeps quiz rows in file order for GetSectionQuiz's two-range first-match scan.
		/// </summary>
		private void InitSectionQuiz ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/section_quiz");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				SectionQuiz sectionQuiz = new SectionQuiz (obj as Hashtable);
				SectionQuizs.Add (sectionQuiz);
			}
		}

		/// <summary>
		/// Indexes field rows by id. The later row wins on a repeated id.
		/// </summary>
		private void InitFieldItem ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/field_item");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				FieldItem fieldItem = new FieldItem (obj as Hashtable);
				FieldItems [fieldItem.id] = fieldItem;
			}
		}

		/// <summary>
		/// Stores each row twice, keyed by its own id in FieldTech1s and appended to its field's
		/// list in FieldTech2s. Both collections point at the same objects, so a change made
		/// through one is visible through the other.
		/// </summary>
		private void InitFieldTech ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/field_tech");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				FieldTech fieldTech = new FieldTech (obj as Hashtable);
				FieldTech1s [fieldTech.id] = fieldTech;
				if (!FieldTech2s.ContainsKey (fieldTech.field)) {
					FieldTech2s [fieldTech.field] = new List<FieldTech> ();
				}
				FieldTech2s [fieldTech.field].Add (fieldTech);
			}
		}

		/// <summary>
		/// Indexes goods by id in GoodsItem1s and groups the same objects by type in GoodsItem2s.
		/// Within each type they keep file order.
		/// </summary>
		private void InitGoodsItem ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/goods_item");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				GoodsItem goodsItem = new GoodsItem (obj as Hashtable);
				GoodsItem1s [goodsItem.id] = goodsItem;
				if (!GoodsItem2s.ContainsKey (goodsItem.type)) {
					GoodsItem2s [goodsItem.type] = new List<GoodsItem> ();
				}
				GoodsItem2s [goodsItem.type].Add (goodsItem);
			}
		}

		/// <summary>
		/// Indexes social rows by their key string. The later row wins on a repeated key.
		/// </summary>
		private void InitSocialItem ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/social_item");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				SocialItem socialItem = new SocialItem (obj as Hashtable);
				SocialItems [socialItem.key] = socialItem;
			}
		}

		/// <summary>
		/// Groups social calculation rows by id, keeping file order inside each list.
		/// </summary>
		private void InitSocialCalc ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/social_calc");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				SocialCalc socialCalc = new SocialCalc (obj as Hashtable);
				if (!SocialCalcs.ContainsKey (socialCalc.id)) {
					SocialCalcs [socialCalc.id] = new List<SocialCalc> ();
				}
				SocialCalcs [socialCalc.id].Add (socialCalc);
			}
		}

		/// <summary>
		/// Groups social help rows by id in file order. Several rows may share an id.
		/// </summary>
		private void InitSocialHelp ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/social_help");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				SocialHelp socialHelp = new SocialHelp (obj as Hashtable);
				if (!SocialHelps.ContainsKey (socialHelp.id)) {
					SocialHelps [socialHelp.id] = new List<SocialHelp> ();
				}
				SocialHelps [socialHelp.id].Add (socialHelp);
			}
		}

		/// <summary>
		/// Builds a two-level grouping, first by key and then by handle, with a list per pair. For
		/// example, rows (K,1), (K,1) and (K,2) give SocialBacks[K][1] with two rows and
		/// SocialBacks[K][2] with one.
		/// </summary>
		private void InitSocialBack ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/social_back");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				SocialBack socialBack = new SocialBack (obj as Hashtable);
				if (!SocialBacks.ContainsKey (socialBack.key)) {
					SocialBacks [socialBack.key] = new Dictionary<int, List<SocialBack>> ();
				}
				if (!SocialBacks [socialBack.key].ContainsKey (socialBack.handle)) {
					SocialBacks [socialBack.key] [socialBack.handle] = new List<SocialBack> ();
				}
				SocialBacks [socialBack.key] [socialBack.handle].Add (socialBack);
			}
		}

		/// <summary>
		/// Indexes social assets by their type field. The later row wins on a repeated type.
		/// </summary>
		private void InitSocialAsset ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/social_asset");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				SocialAsset socialAsset = new SocialAsset (obj as Hashtable);
				SocialAssets [socialAsset.type] = socialAsset;
			}
		}

		/// <summary>
		/// Indexes handle rows by their key string, one row per key.
		/// </summary>
		private void InitSocialHandle ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/social_handle");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				SocialHandle socialHandle = new SocialHandle (obj as Hashtable);
				SocialHandles [socialHandle.key] = socialHandle;
			}
		}

		/// <summary>
		/// Keeps attack rows in file order, which is the order GetSocialAttack scans.
		/// </summary>
		private void InitSocialAttack ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/social_attack");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				SocialAttack socialAttack = new SocialAttack (obj as Hashtable);
				SocialAttacks.Add (socialAttack);
			}
		}

		/// <summary>
		/// Indexes oddity rows by id. The later row wins on a repeated id.
		/// </summary>
		private void InitOddityItem ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/oddity_item");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				OddityItem oddityItem = new OddityItem (obj as Hashtable);
				OddityItems [oddityItem.id] = oddityItem;
			}
		}

		/// <summary>
		/// Indexes behit rows by id. The later row wins on a repeated id.
		/// </summary>
		private void InitBehitItem ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/behit_item");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				BehitItem behitItem = new BehitItem (obj as Hashtable);
				BehitItems [behitItem.id] = behitItem;
			}
		}

		/// <summary>
		/// Groups loss rows by level, keeping file order within each level's list.
		/// </summary>
		private void InitBehitLoss ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/behit_loss");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				BehitLoss behitLoss = new BehitLoss (obj as Hashtable);
				if (!BehitLosss.ContainsKey (behitLoss.level)) {
					BehitLosss [behitLoss.level] = new List<BehitLoss> ();
				}
				BehitLosss [behitLoss.level].Add (behitLoss);
			}
		}

		/// <summary>
		/// Indexes beast items by id in BeastItem1s and groups the same objects by kind in
		/// BeastItem2s.
		/// </summary>
		private void InitBeastItem ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/beast_item");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				BeastItem beastItem = new BeastItem (obj as Hashtable);
				BeastItem1s [beastItem.id] = beastItem;
				if (!BeastItem2s.ContainsKey (beastItem.kind)) {
					BeastItem2s [beastItem.kind] = new List<BeastItem> ();
				}
				BeastItem2s [beastItem.kind].Add (beastItem);
			}
		}

		/// <summary>
		/// Indexes beast kinds by their kind field, one row per kind.
		/// </summary>
		private void InitBeastKind ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/beast_kind");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				BeastKind beastKind = new BeastKind (obj as Hashtable);
				BeastKinds [beastKind.kind] = beastKind;
			}
		}

		/// <summary>
		/// Groups fight rows first by handle and then by section. All rows for a handle and section
		/// pair share one list in file order.
		/// </summary>
		private void InitBeastFight ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/beast_fight");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				BeastFight beastFight = new BeastFight (obj as Hashtable);
				if (!BeastFights.ContainsKey (beastFight.handle)) {
					BeastFights [beastFight.handle] = new Dictionary<int, List<BeastFight>> ();
				}
				if (!BeastFights [beastFight.handle].ContainsKey (beastFight.section)) {
					BeastFights [beastFight.handle] [beastFight.section] = new List<BeastFight> ();
				}
				BeastFights [beastFight.handle] [beastFight.section].Add (beastFight);
			}
		}

		/// <summary>
		/// Maps each key string to its desc text. A repeated key keeps the later text.
		/// </summary>
		private void InitFightDesc ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/fight_desc");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				Hashtable hashtable = obj as Hashtable;
				FightDescs [hashtable ["key"].ToString ()] = hashtable ["desc"].ToString ();
			}
		}

		/// <summary>
		/// Indexes fight types by their type field. GetFightType scans these values by ratio range
		/// rather than by key.
		/// </summary>
		private void InitFightType ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/fight_type");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				FightType fightType = new FightType (obj as Hashtable);
				FightTypes [fightType.type] = fightType;
			}
		}

		/// <summary>
		/// Groups fight calculation rows by section in file order.
		/// </summary>
		private void InitFightCalc ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/fight_calc");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				FightCalc fightCalc = new FightCalc (obj as Hashtable);
				if (!FightCalcs.ContainsKey (fightCalc.section)) {
					FightCalcs [fightCalc.section] = new List<FightCalc> ();
				}
				FightCalcs [fightCalc.section].Add (fightCalc);
			}
		}

		/// <summary>
		/// Groups fight gain rows by their fortune field in file order.
		/// </summary>
		private void InitFightGain ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/fight_gain");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				FightGain fightGain = new FightGain (obj as Hashtable);
				if (!FightGains.ContainsKey (fightGain.fortune)) {
					FightGains [fightGain.fortune] = new List<FightGain> ();
				}
				FightGains [fightGain.fortune].Add (fightGain);
			}
		}

		/// <summary>
		/// Keeps each row in two places: keyed by id in OfferItem1s and in the grade-ordered list
		/// OfferItem2s.
		/// </summary>
		private void InitOfferItem ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/offer_item");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				OfferItem offerItem = new OfferItem (obj as Hashtable);
				OfferItem1s [offerItem.id] = offerItem;
				OfferItem2s.Add (offerItem);
				// The list is sorted again after every Add, so it is in grade order once the loop
				// ends. Rows with equal grade compare as equal and have no fixed order between them.
				OfferItem2s.Sort ((OfferItem x, OfferItem y) => {
					// Returns -1, 1 or 0, so lower grades come first. Rows with grades 3, 1 and 2
					// end up ordered 1, 2, 3.
					if (x.grade < y.grade) {
						return -1;
					}
					return x.grade > y.grade ? 1 : 0;
				});
			}
		}

		/// <summary>
		/// Groups event calculation rows by their key string, keeping file order within each key.
		/// </summary>
		private void InitEventCalc ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/event_calc");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				EventCalc eventCalc = new EventCalc (obj as Hashtable);
				if (!EventCalcs.ContainsKey (eventCalc.key)) {
					EventCalcs [eventCalc.key] = new List<EventCalc> ();
				}
				EventCalcs [eventCalc.key].Add (eventCalc);
			}
		}

		/// <summary>
		/// Groups event results by key and then by handle, with a list per pair. This mirrors the
		/// SocialBacks layout.
		/// </summary>
		private void InitEventBack ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/event_back");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				EventBack eventBack = new EventBack (obj as Hashtable);
				if (!EventBacks.ContainsKey (eventBack.key)) {
					EventBacks [eventBack.key] = new Dictionary<int, List<EventBack>> ();
				}
				if (!EventBacks [eventBack.key].ContainsKey (eventBack.handle)) {
					EventBacks [eventBack.key] [eventBack.handle] = new List<EventBack> ();
				}
				EventBacks [eventBack.key] [eventBack.handle].Add (eventBack);
			}
		}

		/// <summary>
		/// Indexes policies by id in PolicyItem1s and keeps the same objects in PolicyItem2s
		/// ordered by ascending grade.
		/// </summary>
		private void InitPolicyItem ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/policy_item");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				PolicyItem policyItem = new PolicyItem (obj as Hashtable);
				PolicyItem1s [policyItem.id] = policyItem;
				PolicyItem2s.Add (policyItem);
				// Sorting after every Add leaves the list ascending by grade when the loop ends.
				// Because List.Sort is not stable, rows with equal grades have no guaranteed
				// relative order.
				PolicyItem2s.Sort ((PolicyItem x, PolicyItem y) => {
					if (x.grade < y.grade) {
						return -1;
					}
					return x.grade > y.grade ? 1 : 0;
				});
			}
		}

		/// <summary>
		/// Nests options by policy id and then by opt, holding one row per pair. A repeated id and
		/// opt pair keeps the later row.
		/// </summary>
		private void InitPolicyOpt ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/policy_opt");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				PolicyOpt policyOpt = new PolicyOpt (obj as Hashtable);
				if (!PolicyOpts.ContainsKey (policyOpt.id)) {
					PolicyOpts [policyOpt.id] = new Dictionary<int, PolicyOpt> ();
				}
				PolicyOpts [policyOpt.id] [policyOpt.opt] = policyOpt;
			}
		}

		/// <summary>
		/// Indexes source rows by id. The later row wins on a repeated id.
		/// </summary>
		private void InitSourceItem ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/source_item");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				SourceItem sourceItem = new SourceItem (obj as Hashtable);
				SourceItems [sourceItem.id] = sourceItem;
			}
		}

		/// <summary>
		/// Fills ActiveItems by id, replacing earlier rows on a repeated id.
		/// </summary>
		private void InitActiveItem ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/active_item");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				ActiveItem activeItem = new ActiveItem (obj as Hashtable);
				ActiveItems [activeItem.id] = activeItem;
			}
		}

		/// <summary>
		/// Fills ActiveFuncs by func string, replacing earlier rows on a repeated func.
		/// </summary>
		private void InitActiveFunc ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/active_func");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				ActiveFunc activeFunc = new ActiveFunc (obj as Hashtable);
				ActiveFuncs [activeFunc.func] = activeFunc;
			}
		}

		/// <summary>
		/// Indexes advert kinds by their kind field, one row per kind.
		/// </summary>
		private void InitAdvertKind ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/advert_kind");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				AdvertKind advertKind = new AdvertKind (obj as Hashtable);
				AdvertKinds [advertKind.kind] = advertKind;
			}
		}

		/// <summary>
		/// Nests rows by father, then mother, then field, so a lookup needs all three keys, as in
		/// ChildCalcs[f][m][fld]. A repeated triple keeps the later row.
		/// </summary>
		private void InitChildCalc ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/child_calc");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				ChildCalc childCalc = new ChildCalc (obj as Hashtable);
				if (!ChildCalcs.ContainsKey (childCalc.father)) {
					ChildCalcs [childCalc.father] = new Dictionary<int, Dictionary<int, ChildCalc>> ();
				}
				if (!ChildCalcs [childCalc.father].ContainsKey (childCalc.mother)) {
					ChildCalcs [childCalc.father] [childCalc.mother] = new Dictionary<int, ChildCalc> ();
				}
				ChildCalcs [childCalc.father] [childCalc.mother] [childCalc.field] = childCalc;
			}
		}

		/// <summary>
		/// Keeps death rows in file order. GetDeathAgine returns the first of these whose medical
		/// range matches.
		/// </summary>
		private void InitDeathAgine ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/death_agine");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				DeathAgine deathAgine = new DeathAgine (obj as Hashtable);
				DeathAgines.Add (deathAgine);
			}
		}

		/// <summary>
		/// Groups random goods rows by their fortune field in file order.
		/// </summary>
		private void InitRandomGoods ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/random_goods");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				RandomGoods randomGoods = new RandomGoods (obj as Hashtable);
				if (!RandomGoodss.ContainsKey (randomGoods.fortune)) {
					RandomGoodss [randomGoods.fortune] = new List<RandomGoods> ();
				}
				RandomGoodss [randomGoods.fortune].Add (randomGoods);
			}
		}

		/// <summary>
		/// Groups RandomTribe1 rows by fortune, keeping file order within each list.
		/// </summary>
		private void InitRandomTribe1 ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/random_tribe1");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				RandomTribe1 randomTribe = new RandomTribe1 (obj as Hashtable);
				if (!RandomTribe1s.ContainsKey (randomTribe.fortune)) {
					RandomTribe1s [randomTribe.fortune] = new List<RandomTribe1> ();
				}
				RandomTribe1s [randomTribe.fortune].Add (randomTribe);
			}
		}

		/// <summary>
		/// Appends every RandomFigure1 row in file order into a flat list without grouping.
		/// </summary>
		private void InitRandomFigure1 ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/random_figure1");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				RandomFigure1 randomFigure = new RandomFigure1 (obj as Hashtable);
				RandomFigure1s.Add (randomFigure);
			}
		}

		/// <summary>
		/// Groups RandomFigure2 rows by fortune in file order.
		/// </summary>
		private void InitRandomFigure2 ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/random_figure2");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				RandomFigure2 randomFigure = new RandomFigure2 (obj as Hashtable);
				if (!RandomFigure2s.ContainsKey (randomFigure.fortune)) {
					RandomFigure2s [randomFigure.fortune] = new List<RandomFigure2> ();
				}
				RandomFigure2s [randomFigure.fortune].Add (randomFigure);
			}
		}

		/// <summary>
		/// Groups RandomFigure3 rows by fortune in file order.
		/// </summary>
		private void InitRandomFigure3 ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/random_figure3");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				RandomFigure3 randomFigure = new RandomFigure3 (obj as Hashtable);
				if (!RandomFigure3s.ContainsKey (randomFigure.fortune)) {
					RandomFigure3s [randomFigure.fortune] = new List<RandomFigure3> ();
				}
				RandomFigure3s [randomFigure.fortune].Add (randomFigure);
			}
		}

		/// <summary>
		/// Groups RandomPeople1 rows by fortune in file order.
		/// </summary>
		private void InitRandomPeople1 ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/random_people1");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				RandomPeople1 randomPeople = new RandomPeople1 (obj as Hashtable);
				if (!RandomPeople1s.ContainsKey (randomPeople.fortune)) {
					RandomPeople1s [randomPeople.fortune] = new List<RandomPeople1> ();
				}
				RandomPeople1s [randomPeople.fortune].Add (randomPeople);
			}
		}

		/// <summary>
		/// Groups RandomPeople2 rows by fortune in file order.
		/// </summary>
		private void InitRandomPeople2 ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/random_people2");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				RandomPeople2 randomPeople = new RandomPeople2 (obj as Hashtable);
				if (!RandomPeople2s.ContainsKey (randomPeople.fortune)) {
					RandomPeople2s [randomPeople.fortune] = new List<RandomPeople2> ();
				}
				RandomPeople2s [randomPeople.fortune].Add (randomPeople);
			}
		}

		/// <summary>
		/// Groups random beast rows by fortune in file order.
		/// </summary>
		private void InitRandomBeast ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/random_beast");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				RandomBeast randomBeast = new RandomBeast (obj as Hashtable);
				if (!RandomBeasts.ContainsKey (randomBeast.fortune)) {
					RandomBeasts [randomBeast.fortune] = new List<RandomBeast> ();
				}
				RandomBeasts [randomBeast.fortune].Add (randomBeast);
			}
		}

		/// <summary>
		/// Groups animal movement rows by section in file order.
		/// </summary>
		private void InitAnimalMove ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/animal_move");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				AnimalMove animalMove = new AnimalMove (obj as Hashtable);
				if (!AnimalMoves.ContainsKey (animalMove.section)) {
					AnimalMoves [animalMove.section] = new List<AnimalMove> ();
				}
				AnimalMoves [animalMove.section].Add (animalMove);
			}
		}

		/// <summary>
		/// Builds three views over the same objects. AchievKind1s is keyed by kind, AchievKind2s
		/// groups rows by stat in file order, and AchievKind3s holds every row ordered by ascending
		/// grade.
		/// </summary>
		private void InitAchievKind ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/achiev_kind");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				AchievKind achievKind = new AchievKind (obj as Hashtable);
				AchievKind1s [achievKind.kind] = achievKind;
				if (!AchievKind2s.ContainsKey (achievKind.stat)) {
					AchievKind2s [achievKind.stat] = new List<AchievKind> ();
				}
				AchievKind2s [achievKind.stat].Add (achievKind);
				AchievKind3s.Add (achievKind);
				// Re-sorts after each Add, so AchievKind3s is in ascending grade order once
				// loading finishes. Equal grades have no fixed order.
				AchievKind3s.Sort ((AchievKind x, AchievKind y) => {
					if (x.grade < y.grade) {
						return -1;
					}
					return x.grade > y.grade ? 1 : 0;
				});
			}
		}

		/// <summary>
		/// Indexes achievement items by id and also groups the same objects by kind in file order.
		/// </summary>
		private void InitAchievItem ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/achiev_item");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				AchievItem achievItem = new AchievItem (obj as Hashtable);
				AchievItem1s [achievItem.id] = achievItem;
				if (!AchievItem2s.ContainsKey (achievItem.kind)) {
					AchievItem2s [achievItem.kind] = new List<AchievItem> ();
				}
				AchievItem2s [achievItem.kind].Add (achievItem);
			}
		}

		/// <summary>
		/// Indexes legends by id in LegendItem2s and keeps a grade-ordered list in LegendItem1s.
		/// Unlike the other paired tables, the list here is the member ending in 1s.
		/// </summary>
		private void InitLegendItem ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/legend_item");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				LegendItem legendItem = new LegendItem (obj as Hashtable);
				LegendItem2s [legendItem.id] = legendItem;
				LegendItem1s.Add (legendItem);
				// Uses the same ascending-grade comparison as the other sorted tables. After the
				// final row, LegendItem1s runs from lowest to highest grade.
				LegendItem1s.Sort ((LegendItem x, LegendItem y) => {
					if (x.grade < y.grade) {
						return -1;
					}
					return x.grade > y.grade ? 1 : 0;
				});
			}
		}

		/// <summary>
		/// Indexes assist rows by their key string. The later row wins on a repeated key.
		/// </summary>
		private void InitAssistItem ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/assist_item");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				AssistItem assistItem = new AssistItem (obj as Hashtable);
				AssistItems [assistItem.key] = assistItem;
			}
		}

		/// <summary>
		/// Indexes ending rows by their type field, one row per type.
		/// </summary>
		private void InitEndingItem ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/ending_item");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				EndingItem endingItem = new EndingItem (obj as Hashtable);
				EndingItems [endingItem.type] = endingItem;
			}
		}

		/// <summary>
		/// Groups flood rows by their step field, keeping file order inside each step's list.
		/// </summary>
		private void InitEndingFlood ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/ending_flood");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				EndingFlood endingFlood = new EndingFlood (obj as Hashtable);
				if (!EndingFloods.ContainsKey (endingFlood.step)) {
					EndingFloods [endingFlood.step] = new List<EndingFlood> ();
				}
				EndingFloods [endingFlood.step].Add (endingFlood);
			}
		}

		/// <summary>
		/// Indexes warning rows by their year field. A repeated year keeps the later row.
		/// </summary>
		private void InitEndingWarn ()
		{
			TextAsset textAsset = Resources.Load<TextAsset> ("Config/ending_warn");
			ArrayList arrayList = MiniJson.jsonDecode (textAsset.text) as ArrayList;
			foreach (object obj in arrayList) {
				EndingWarn endingWarn = new EndingWarn (obj as Hashtable);
				EndingWarns [endingWarn.year] = endingWarn;
			}
		}
	}
}
