/*
 * Holds one player's currencies, sign-in and bonus flags, and three catalogs of roles, cars and
 * pets, each paired with a list of what the player owns. The constructor fills the catalogs with
 * fixed prices and stats and records a sign-in. A purchase looks a name up in a catalog, appends
 * the matching entry to the owned list, subtracts its DiamondPrice from Diamond and makes it the
 * current selection. A level-up finds an owned entry by name, adds its growth values and charges
 * Gold from LVPrice. The use* name fields link the two sides, because the Get*Info methods search
 * the owned lists for the selected name.
 */
using System;
using System.Collections.Generic;

#region MB_API
/// <summary>
/// Names are the only keys: every lookup is a linear scan comparing Name with ==, and the first
/// match wins. The role catalog and the car catalog both hold an entry named Phoenix, which works
/// only because each catalog is searched on its own.
/// </summary>
public class PlayerData{
	
	//角色的HP上限
	public const float MAX_HP = 1300;
	//ATK上限
	public const float MAX_ATK = 1500;
	//车辆载体的DEF上限
	public const float MAX_DEF = 1200;
	//车辆载体的DEX上限
	public const float MAX_DEX = 500f;
	//第一次进入游戏
	public bool FristTime = true;
	//金币数量
	public int Gold = 0;
	//钻石数量
	public int Diamond = 0;
	//累计购买钻字数量
	public int BuyDiamondCount = 0;
	//精灵魅力值
	public int Charm = 0;
	//心急时间
	public int HeartCount = 5;
	//心急回复时间
	public float HeartTime = 10 * 60;
	//签到天数
	public int LoginCount = 0;
	//签到状态
	public bool[] BonusDay = {false,false,false,false,false,false,false};
	//购买钻石奖励状态
	public bool[] BonusBuyDiamond = {false,false,false}; 
	//桿秤关卡等级
	public int[] LevelBall = {3,3,3,3};
	//关卡解锁状态
	public bool[] BonusBall = {false,false,false,false};
	//角色升级所需要金币 lv1-x
	public int[] LVPrice = {260,580,1270,2030,3260,4380,5860,7530,9170,11480 };
	
	//游戏角色原始属性
	List<RoleInfo> RoleBaseAttributeList;
	//玩家当前拥有角色列表
	public List<RoleInfo> PlayerRoleList;
	//游戏载体原始属性
	List<CarInfo> CarBaseAttributeList;
	//玩家当前拥有载体列表
	List<CarInfo> PlayerCarList;
	//游戏灵宠原始属性
	List<PetInfo> PetList;
	//玩家当前拥有的灵宠列表
	List<PetInfo> PlayerPetList;
	
	
	//玩家使用的角色名称
	string useRole;
	//玩家使用的载体名称
	string useCar;
	//玩家使用的灵宠名称
	string usePet = string.Empty;
	//玩家使用的翅膀名称
	string useWing = string.Empty;
	//玩家上一次签到的日期
	int lastLogin;
	/// <summary>
	/// 初始化
	/// </summary>
	public PlayerData(){
		
		// All six lists are created before any entry is added, and every method below relies on
		// them being non-null. No method removes entries, so after construction the three catalogs
		// stay filled.
		RoleBaseAttributeList = new List<RoleInfo>();
		CarBaseAttributeList = new List<CarInfo>();
		PlayerRoleList = new List<RoleInfo>();
		PlayerCarList = new List<CarInfo>();
		PetList = new List<PetInfo>();
		PlayerPetList = new List<PetInfo>();
		
		// Role catalog: ten roles in price tiers C (10), B (50), A (99) and S (199). Each starts
		// at Level 0, so Atk and Hp hold the base values, and every level-up adds AtkGrowth and
		// HpGrowth.
		RoleInfo role1 = new RoleInfo();
		role1.Name = "Peter";
		role1.DiamondPrice = 10;
		role1.Quality = "C";
		role1.Level = 0;
		role1.Atk = 28f;
		role1.Hp = 66f;
		role1.AtkGrowth = 33f;
		role1.HpGrowth = 55f;
		RoleBaseAttributeList.Add(role1);
		
		RoleInfo role2 = new RoleInfo();
		role2.Name = "Jessica";
		role2.DiamondPrice = 10;
		role2.Quality = "C";
		role2.Level = 0;
		role2.Atk = 28f;
		role2.Hp = 66f;
		role2.AtkGrowth = 33f;
		role2.HpGrowth = 55f;
		RoleBaseAttributeList.Add(role2);
		
		RoleInfo role3 = new RoleInfo() ;
		role3.Name = "Jackie";
		role3.DiamondPrice = 50;
		role3.Quality = "B";
		role3.Level = 0;
		role3.Atk = 35f;
		role3.Hp = 84f;
		role3.AtkGrowth = 42f;
		role3.HpGrowth = 70f;
		RoleBaseAttributeList.Add(role3);
		
		RoleInfo role4 = new RoleInfo();
		role4.Name = "Cherry";
		role4.DiamondPrice = 50;
		role4.Quality = "B";
		role4.Level = 0;
		role4.Atk = 35f;
		role4.Hp = 84f;
		role4.AtkGrowth = 42f;
		role4.HpGrowth = 70f;
		RoleBaseAttributeList.Add(role4);
		
		RoleInfo role5 = new RoleInfo();
		role5.Name = "Kimi";
		role5.DiamondPrice = 99;
		role5.Quality = "A";
		role5.Level = 0;
		role5.Atk = 43f;
		role5.Hp = 102f;
		role5.AtkGrowth = 51f;
		role5.HpGrowth = 85f;
		RoleBaseAttributeList.Add(role5);
		
		RoleInfo role7 = new RoleInfo();
		role7.Name = "Z-Emily";
		role7.DiamondPrice = 99;
		role7.Quality = "A";
		role7.Level = 0;
		role7.Atk = 43f;
		role7.Hp = 102f;
		role7.AtkGrowth = 51f;
		role7.HpGrowth = 85f;
		RoleBaseAttributeList.Add(role7);
		
		RoleInfo role8 = new RoleInfo();
		role8.Name = "Steel";
		role8.DiamondPrice = 199;
		role8.Quality = "S";
		role8.Level = 0;
		role8.Atk = 50f;
		role8.Hp = 120f;
		role8.AtkGrowth = 60f;
		role8.HpGrowth = 100f;
		RoleBaseAttributeList.Add(role8);
		
		RoleInfo role9 = new RoleInfo();
		role9.Name = "Dracula";
		role9.DiamondPrice = 199;
		role9.Quality = "S";
		role9.Level = 0;
		role9.Atk = 50f;
		role9.Hp = 120f;
		role9.AtkGrowth = 60f;
		role9.HpGrowth = 100f;
		RoleBaseAttributeList.Add(role9);
		
		RoleInfo role10 = new RoleInfo();
		role10.Name = "Phoenix";
		role10.DiamondPrice = 199;
		role10.Quality = "S";
		role10.Level = 0;
		role10.Atk = 50f;
		role10.Hp = 120f;
		role10.AtkGrowth = 60f;
		role10.HpGrowth = 100f;
		RoleBaseAttributeList.Add(role10);
		
		RoleInfo role11 = new RoleInfo();
		role11.Name = "Meiko";
		role11.DiamondPrice = 199;
		role11.Quality = "S";
		role11.Level = 0;
		role11.Atk = 50f;
		role11.Hp = 120f;
		role11.AtkGrowth = 60f;
		role11.HpGrowth = 100f;
		RoleBaseAttributeList.Add(role11);

		//载体初始属性
		CarInfo car1 = new CarInfo();
		// Car catalog: seven cars. Atk, Def and their growth rise with quality, while Dex falls
		// from 0.65 for C to 0.5 for S, and Bread costs 0 diamonds.
		car1.Name = "Bread";
		car1.DiamondPrice = 0;
		car1.Quality = "C";
		car1.Level = 0;
		car1.Atk = 28f;
		car1.Def = 55f;
		car1.Acc = 5f;   //手感;
		car1.Dex = 0.65f;   //吸力;
		car1.AtkGrowth = 33f;
		car1.DefGrowth = 55f;
		CarBaseAttributeList.Add(car1);
		
		CarInfo car2 = new CarInfo();
		car2.Name = "Garden";
		car2.DiamondPrice = 50;
		car2.Quality = "B";
		car2.Level = 0;
		car2.Atk = 35f;
		car2.Def = 70f;
		car2.Acc = 5f;   //手感;
		car2.Dex = 0.6f;   //吸力;
		car2.AtkGrowth = 42f;
		car2.DefGrowth = 70f;
		CarBaseAttributeList.Add(car2);
		
		CarInfo car3 = new CarInfo();
		car3.Name = "Sandwich";
		car3.DiamondPrice = 50;
		car3.Quality = "B";
		car3.Level = 0;
		car3.Atk = 35f;
		car3.Def = 70f;
		car3.Acc = 5f;   //手感;
		car3.Dex = 0.6f;   //吸力;
		car3.AtkGrowth = 42f;
		car3.DefGrowth = 70f;
		CarBaseAttributeList.Add(car3);
		
		CarInfo car4 = new CarInfo();
		car4.Name = "Layer Cake";
		car4.DiamondPrice = 99;
		car4.Quality = "A";
		car4.Level = 0;
		car4.Atk = 43f;
		car4.Def = 85f;
		car4.Acc = 5f;   //手感;
		car4.Dex = 0.55f;   //吸力;
		car4.AtkGrowth = 51f;
		car4.DefGrowth = 85f;
		CarBaseAttributeList.Add(car4);
		
		CarInfo car5 = new CarInfo();
		car5.Name = "Cone";
		car5.DiamondPrice = 99;
		car5.Quality = "A";
		car5.Level = 0;
		car5.Atk = 43f;
		car5.Def = 85f;
		car5.Acc = 5f;   //手感;
		car5.Dex = 0.55f;   //吸力;
		car5.AtkGrowth = 51f;
		car5.DefGrowth = 85f;
		CarBaseAttributeList.Add(car5);
		
		CarInfo car6 = new CarInfo();
		car6.Name = "Hello";
		car6.DiamondPrice = 199;
		car6.Quality = "S";
		car6.Level = 0;
		car6.Atk = 50f;
		car6.Def = 100f;
		car6.Acc = 5f;   //手感;
		car6.Dex = 0.5f;   //吸力;
		car6.AtkGrowth = 60f;
		car6.DefGrowth = 100f;
		CarBaseAttributeList.Add(car6);
		
		CarInfo car7 = new CarInfo();
		car7.Name = "Phoenix";
		car7.DiamondPrice = 199;
		car7.Quality = "S";
		car7.Level = 0;
		car7.Atk = 50f;
		car7.Def = 100f;
		car7.Acc = 5f;   //手感;
		car7.Dex = 0.5f;   //吸力;
		car7.AtkGrowth = 60f;
		car7.DefGrowth = 100f;
		CarBaseAttributeList.Add(car7);
		
		//游戏中出现的灵宠一共有6种
		PetInfo pet1 = new PetInfo();
		// Pet catalog: six entries, and the two wings are among them. Each effect is a name string
		// with a numeric string, and an empty Effect2 marks an entry with a single effect.
		pet1.Name = "Luck";
		pet1.DiamondPrice = 10;
		pet1.Quality = "C";
		pet1.Effect1 = "Gold";
		pet1.Effect1Val = "3";
		pet1.Effect2 = string.Empty;
		pet1.Effect2Val = string.Empty;
		PetList.Add(pet1);
		
		PetInfo pet2 = new PetInfo();
		pet2.Name = "Specter";
		pet2.DiamondPrice = 100;
		pet2.Quality = "B";
		pet2.Effect1 = "Gold";
		pet2.Effect1Val = "6";
		pet2.Effect2 = string.Empty;
		pet2.Effect2Val = string.Empty;
		PetList.Add(pet2);
		
		PetInfo pet3 = new PetInfo();
		pet3.Name = "Exeggcute";
		pet3.DiamondPrice = 300;
		pet3.Quality = "A";
		pet3.Effect1 = "Shield";
		pet3.Effect1Val = "1";
		pet3.Effect2 = string.Empty;
		pet3.Effect2Val = string.Empty;
		PetList.Add(pet3);
		
		PetInfo pet4 = new PetInfo();
		pet4.Name = "Little Devil";
		pet4.DiamondPrice = 300;
		pet4.Quality = "A";
		pet4.Effect1 = "Gold";
		pet4.Effect1Val = "10";
		pet4.Effect2 = string.Empty;
		pet4.Effect2Val = string.Empty;
		PetList.Add(pet4);
		
		PetInfo pet5 = new PetInfo();
		pet5.Name = "Butterfly Wing";
		pet5.DiamondPrice = 500;
		pet5.Quality = "S";
		pet5.Effect1 = "ATK";
		pet5.Effect1Val = "10";
		pet5.Effect2 = "DEF";
		pet5.Effect2Val = "10";
		PetList.Add(pet5);
		
		PetInfo pet6 = new PetInfo();
		pet6.Name = "Devil Wing";
		pet6.DiamondPrice = 500;
		pet6.Quality = "S";
		pet6.Effect1 = "ATK";
		pet6.Effect1Val = "10";
		pet6.Effect2 = "DEF";
		pet6.Effect2Val = "10";
		PetList.Add(pet6);
		
		//进行签到处理
		if(LoginCount == 0){
			//第一次进
			LoginCount++;
			// LoginCount still holds its initializer value 0 here, so this branch counts day one
			// and stamps lastLogin with the current day of the year.
			lastLogin = DateTime.Now.DayOfYear;
		}else if(LoginCount <= 6){
			//签到点还没有到第七天的时候可以进行签到处理
			if(lastLogin < DateTime.Now.DayOfYear){
				// A day of the year later than the stored one counts as a new sign-in. The
				// LoginCount <= 6 guard stops the count at 7, one for each of the seven BonusDay
				// slots.
				LoginCount++;
				lastLogin = DateTime.Now.DayOfYear;
			}
		}
	}
	
	#region 玩家使用角色载体和灵宠管理
	/// <summary>
	/// 设置使用的角色名称
	/// </summary>
	/// <param name="name">角色名称</param>
	public void SetUseRole(string name) {
		// Stores the name without checking that the role is owned; GetUseRoleInfo returns null
		// later if no owned role has this name.
		useRole = name;
	}
	/// <summary>
	/// 获取使用角色的名称
	/// </summary>
	/// <returns>玩家使用的角色名称</returns>
	public string GetUseRole() {
		return useRole;
	}
	/// <summary>
	/// 设置使用的载体名称
	/// </summary>
	/// <param name="name">载体名称</param>
	public void SetUseCar(string name) {
		// Same as SetUseRole: nothing is checked here, and GetUseCarInfo returns null when the
		// name is not in PlayerCarList.
		useCar = name;
	}
	/// <summary>
	/// 获取使用载体的名称
	/// </summary>
	/// <returns>玩家使用的载体名称</returns>
	public string GetUseCar() {
		return useCar;
	}
	/// <summary>
	/// 设置使用灵宠的名称
	/// </summary>
	/// <param name="name">灵宠妹妹的名称</param>
	public void SetUsePet(string name) {
		// usePet starts as an empty string, which GetUsePetInfo treats as no pet selected. Setting
		// an empty string clears the selection.
		usePet = name;
	}
	/// <summary>
	/// 获取正在使用的灵宠名称
	/// </summary>
	/// <returns>当前被玩家使用的灵宠名称</returns>
	public string GetUsePet() {
		return usePet;
	}
	/// <summary>
	/// 设置玩家使用的翅膀
	/// </summary>
	/// <param name="name">翅膀名称</param>
	public void SetUseWing(string name) {
		// The wing selection is kept apart from usePet even though wings live in the same pet
		// lists; BuyPet decides which of the two fields a purchase updates.
		useWing = name;
	}
	/// <summary>
	/// 获取当前玩家正在使用的翅膀名称
	/// </summary>
	/// <returns>当前被玩家使用的翅膀名称</returns>
	public string GetUseWing() {
		return useWing;
	}
	#endregion
	
	#region 玩家角色管理
	/// <summary>
	/// 查询是否已经拥有角色
	/// </summary>
	/// <param name="name">要查询的角色名称</param>
	/// <returns>true表示已拥该角色,false表示未拥有该角色</returns>
	public bool QueryHasRole(string name) {
		// The empty check only returns early; the loop alone would also return false for an empty
		// list.
		if (PlayerRoleList.Count == 0) {
			return false;
		}
		for(int i = 0; i < PlayerRoleList.Count; i++) {
			if (PlayerRoleList[i].Name == name) {
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// 查询钻石是否足够购买某角色
	/// </summary>
	/// <param name="name">要购买的角色的名称</param>
	/// <returns>true表示足够,false表示不搞</returns>
	public bool QueryEnoughDiamondBuyRole(string name) {
		for(int i = 0; i < RoleBaseAttributeList.Count; i++){
			if (RoleBaseAttributeList[i].Name == name) {
			}
		}
		return false;
	}
	/// <summary>
	/// 购买角色
	/// </summary>
	/// <returns>返回被购买的角色,如果米有符合购买条件的角色,就返回null</returns>
	public RoleInfo BuyRole(string name) {
		// Ownership is checked first, so repeat purchases return null and charge nothing. An
		// unknown name also returns null without changing Diamond.
		RoleInfo role = new RoleInfo();
		if (QueryHasRole(name)) {
			return null;
		}
		for (int i = 0; i < RoleBaseAttributeList.Count; i++) {
			if (RoleBaseAttributeList[i].Name == name) {
				// The catalog entry found here is the object added to the owned list. The purchase
				// also sets useRole, so the new role becomes the current one.
				role = RoleBaseAttributeList[i];
				PlayerRoleList.Add(role);
				Diamond -= role.DiamondPrice;
				useRole =  name;
				return role;
			}
		}
		return null;
	}
	/// <summary>
	/// 获取玩家拥有的角色列表
	/// </summary>
	/// <returns>玩家拥有的角色列表</returns>
	public List<RoleInfo> GetPlayerRoleList() {
		// Returns null instead of an empty list when nothing is owned, so callers must test for
		// null before iterating.
		if (PlayerRoleList.Count > 0) {
			return PlayerRoleList;
		}
		return null;
	}
	/// <summary>
	/// 获取游戏中的所有角色列表
	/// </summary>
	/// <returns>游戏中的所有角色列表</returns>
	public List<RoleInfo> GetRoleBaseAttributeList() {
		// The constructor always fills this catalog, so in practice the list itself comes back.
		if (RoleBaseAttributeList.Count > 0) {
			return RoleBaseAttributeList;
		}
		return null;
	}
	/// <summary>
	/// 获取当前使用的角色信息
	/// </summary>
	/// <returns>当前使用的角色信息</returns>
	public RoleInfo GetUseRoleInfo() {
		// useRole has no initializer, so before any selection it is null rather than empty. Null
		// passes this check, and the loop then finds no match and returns null.
		if (useRole == string.Empty) {
			return null;
		}
		foreach(RoleInfo role in PlayerRoleList) {
			if (role.Name == useRole) {
				return role;
			}
		}
		return null;
	}
	
	/// <summary>
	/// 获取指定玩家的角色对象
	/// </summary>
	/// <param name="name">玩家的角色名称</param>
	public RoleInfo GetPlayerRold(string name){
		// Unlike GetUseRoleInfo, a name that is not owned yields a new default RoleInfo instead of
		// null, so a null test cannot detect absence.
		RoleInfo getRole = new RoleInfo();
		for (int i = 0; i < PlayerRoleList.Count; i++) {
			if (PlayerRoleList[i].Name == name) {
				getRole = PlayerRoleList[i];
				break;
			}
		}
		return getRole;
	}
	
	/// <summary>
	/// 通过指定角色名称获取相应的基础角色对象
	/// </summary>
	/// <param name="name">角色名称</param>
	/// <returns>基础角色对象</returns>
	public RoleInfo GetRoleFromRoleBaseAttributeList(string name){
		// As with GetPlayerRold, an unknown name returns a new default RoleInfo rather than null.
		RoleInfo getRole = new RoleInfo();
		for (int i = 0; i < RoleBaseAttributeList.Count; i++) {
			if (RoleBaseAttributeList[i].Name == name) {
				getRole = RoleBaseAttributeList[i];
				break;
			}
		}
		return getRole;
	}
	
	/// <summary>
	/// 获取角色升级后的属性数据
	/// </summary>
	/// <param name="name">升级角色的名称</param>
	/// <returns>返回升级后的角色属性数据</returns>
	public RoleInfo RoleLevelUp(string name) {
		// For Peter at Level 0, Atk goes 28 + 33 = 61, Hp goes 66 + 55 = 121, Gold drops by
		// LVPrice[0] = 260 and Level becomes 1; the next call costs 580. A name that is not owned
		// changes nothing and returns a new default RoleInfo.
		RoleInfo role = new RoleInfo();
		for(int i = 0;i<PlayerRoleList.Count;i++){
			if(PlayerRoleList[i].Name == name){
				//ATK属性与HP属性
				PlayerRoleList[i].Atk += PlayerRoleList[i].AtkGrowth;
				PlayerRoleList[i].Hp += PlayerRoleList[i].HpGrowth;
				// The price is read with the level before the increment on the next line, so
				// LVPrice's ten entries cover Levels 0 to 9. A call at Level 10 would index past
				// the array.
				Gold -= LVPrice[PlayerRoleList[i].Level];
				PlayerRoleList[i].Level++;
				role = PlayerRoleList[i];
				break;
			}
		}
		return role;
	}
	
	#endregion
	
	#region 玩家载体管理
	/// <summary>
	/// 查询是否已经拥有载体
	/// </summary>
	/// <param name="name">载体名称</param>
	/// <returns>true已拥有,false未拥有</returns>
	public bool QueryHasCar(string name) {
		// Same scan as QueryHasRole, run over the owned cars.
		if (PlayerCarList.Count == 0) {
			return false;
		}
		for(int i = 0; i < PlayerCarList.Count;i++) {
			if (PlayerCarList[i].Name == name) {
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// 查询钻石是否足够购买某载体
	/// </summary>
	/// <param name="name">载体名称</param>
	/// <returns>true足够,false不够</returns>
	public bool QueryEnoughDiamondBuyCar(string name) {
		for(int i = 0; i < CarBaseAttributeList.Count;i++){
			if(CarBaseAttributeList[i].Name == name){
			}
		}
		return false;
	}
	/// <summary>
	/// 购买载体
	/// </summary>
	/// <param name="name">载体名称</param>
	/// <returns>被购买的载体,如果没能购买则返回null</returns>
	public CarInfo BuyCar(string name) {
		// The checks run in order: ownership first, then QueryEnoughDiamondBuyCar. If either
		// fails, null comes back before any catalog search, charge or change to useCar.
		if (QueryHasCar(name)) {
			return null;
		}
		if (!QueryEnoughDiamondBuyCar(name)) {
			return null;
		}
		CarInfo car = new CarInfo();
		for(int i = 0; i < CarBaseAttributeList.Count;i++){
			if(CarBaseAttributeList[i].Name == name){
				// As in BuyRole, the catalog entry itself goes into PlayerCarList, its price is
				// taken from Diamond, and it becomes the car in use.
				car = CarBaseAttributeList[i];
				PlayerCarList.Add(car);
				Diamond -= car.DiamondPrice;
				useCar = name;
				return car;
			}
		}
		return null;
	}
	/// <summary>
	/// 获取玩家拥有的载体列表
	/// </summary>
	/// <returns>玩家拥有的载体列表</returns>
	public List<CarInfo> GetPlayerCarList() {
		// Null, not an empty list, signals that no car is owned.
		if (PlayerCarList.Count > 0) {
			return PlayerCarList;
		}
		return null;
	}
	/// <summary>
	/// 获取载体基本属性列表
	/// </summary>
	/// <returns>载体基本属性列表</returns>
	public List<CarInfo> GetCarBaseAttributeList() {
		if (CarBaseAttributeList.Count > 0) {
			return CarBaseAttributeList;
		}
		return null;
	}
	/// <summary>
	/// 获取玩家当前使用的载体对象
	/// </summary>
	/// <returns>玩家当前使用的载体对象</returns>
	public CarInfo GetUseCarInfo() {
		//获取玩家当前的载体
		if (useCar == string.Empty) {
			// useCar also has no initializer, so a null selection passes this check, and the loop
			// then returns null on finding no match.
			return null;
		}
		foreach(CarInfo car in PlayerCarList) {
			if (car.Name == useCar) {
				return car;
			}
		}
		return null;
	}
	/// <summary>
	/// 获取升级后的载体属性
	/// </summary>
	/// <param name="name">指定升级后载体的名字</param>
	/// <returns>升级后的载体</returns>
	public CarInfo CarLevelUp(string name) {
		// Works like RoleLevelUp, with Def in place of Hp and the same LVPrice table indexed by
		// the current level: Bread at Level 0 becomes Atk 61 and Def 110 for 260 gold. An unowned
		// name returns a new default CarInfo.
		CarInfo car = new CarInfo();
		for(int i = 0; i < PlayerCarList.Count; i++) {
			if (PlayerCarList[i].Name == name) {
				PlayerCarList[i].Atk += PlayerCarList[i].AtkGrowth;
				PlayerCarList[i].Def += PlayerCarList[i].DefGrowth;
				Gold -= LVPrice[PlayerCarList[i].Level];
				PlayerCarList[i].Level++;
				car = PlayerCarList[i];
				break;
			}
		}
		return car;
	}
	/// <summary>
	/// 获取玩家指定载体信息
	/// </summary>
	/// <param name="name">载体名称</param>
	/// <returns>玩家的指定载体信息</returns>
	public CarInfo GetPlayerCar(string name){
		// A car that is not owned yields a new default CarInfo rather than null.
		CarInfo getCar = new CarInfo();
		for(int i =0;i<PlayerCarList.Count;i++){
			if(PlayerCarList[i].Name == name){
				getCar = PlayerCarList[i];
				break;
			}
		}
		return getCar;
	}
	/// <summary>
	/// 通过指定载体名称获取基础载体对象
	/// </summary>
	/// <param name="name">载体名称</param>
	/// <returns>基础载体对象</returns>
	public CarInfo GetCarFromCarBaseAttributeList(string name){
		// Falls back to a new default CarInfo when the name is not in the catalog.
		CarInfo getCar = new CarInfo();
		for (int i = 0; i < CarBaseAttributeList.Count; i++) {
			if (CarBaseAttributeList[i].Name == name) {
				getCar = CarBaseAttributeList[i];
				break;
			}
		}
		return getCar;
	}
	#endregion
	
	#region 玩家灵宠管理	
	/// <summary>
	/// Same scan as QueryHasRole, run over the owned pets and wings.
	/// </summary>
	public bool QueryHasPet(string name) {
		if (PlayerPetList.Count == 0) { return false; }
		for(int i = 0; i < PlayerPetList.Count;i++) {
			if (PlayerPetList[i].Name == name) {
				return true;
			}
		}
		return false;
	}
	
	public bool QueryEnoughDiamondBuyPet(string name) {
		// A zero balance refuses every pet at once. Otherwise the price must not exceed Diamond,
		// so an equal balance is enough: 100 diamonds buy Specter at 100 and leave 0. An unknown
		// name returns false.
		if (this.Diamond == 0) { return false; }
		for(int i = 0; i < PetList.Count;i++){
			if(PetList[i].Name == name){
				if(PetList[i].DiamondPrice > Diamond){
					return false;
				}
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// 购买灵宠妹妹的方法
	/// </summary>
	/// <returns><c>true</c>, if pet was bought, <c>false</c> otherwise.</returns>
	public bool BuyPet(string name) {
		// Ownership is checked before the balance. Unlike BuyRole and BuyCar, the result is a
		// bool, not the bought entry.
		if (QueryHasPet(name)) return false;
		if (!QueryEnoughDiamondBuyPet(name)) return false;
		
		for(int i = 0; i < PetList.Count;i++){
			if(PetList[i].Name == name){
				PetInfo p = new PetInfo();
				p = PetList[i];
				PlayerPetList.Add(p);
				Diamond -= p.DiamondPrice;
				//区分是灵宠妹妹还是翅膀。分别赋值给不同的成员变量
				if(name != "Butterfly Wing" && name != "Devil Wing"){
					usePet = name;}
				if(name == "Butterfly Wing"){
					useWing = name;
				}
				if(name == "Devil Wing"){
					useWing = name;
				}
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// 获取玩家拥有的灵宠列表
	/// </summary>
	/// <returns>玩家拥有的灵宠列表</returns>
	public List<PetInfo> GetPlayerPetList() {
		// Returns null when nothing is owned, so callers must test for null before iterating.
		if (PlayerPetList.Count > 0) {
			return PlayerPetList;
		}
		return null;
	}
	/// <summary>
	/// 获取所有灵宠信息的列表
	/// </summary>
	/// <returns>所有灵宠信息的列表</returns>
	public List<PetInfo> GetPetList() {
		// The constructor adds six entries, so this returns the catalog itself.
		if (PetList.Count > 0) {
			return PetList;
		}
		return null;
	}
	/// <summary>
	/// 获取玩家正在使用的灵宠对象
	/// </summary>
	/// <returns>玩家当前的灵宠</returns>
	public PetInfo GetUsePetInfo() {
		// Only the empty string means no pet. Wings never become usePet through BuyPet, so this
		// returns a wing only if SetUsePet was given a wing name.
		if(usePet == string.Empty) {
			return null;
		}
		foreach(PetInfo pet in PlayerPetList)
		{
			if(pet.Name == usePet){
				return pet;
			}
		}
		return null;
	}
	#endregion
	
}
#endregion
