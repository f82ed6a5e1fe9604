/// <summary>
/// Store상점 정보
/// </summary>
public class StoreInfo
{
	/// <summary>
	/// 제품 리스트 번호
	/// </summary>
	public int num;

	/// <summary>
	/// 상점의 아이템 유형.
	/// 고정제품 = 1
	/// 일반 랜덤제품 = 2
	/// PVP 랜덤제품 = 3
	/// 그룹 랜덤제품 = 4
	/// 틈새 시장 쿠폰/몬스터 상품 = 5,      /// 틈새시장 상품은 큐레이터라는 이름으로 클라이언트에서 사용 됨.
	/// 열등 쿠폰 몬스터 상품 = 6,           /// 열등 몬스터 쿠폰도 이름이 큐레이터로 되어 있으나, 몬스터 쿠폰은 틈새시장, 열등 몬스터 쿠폰은 열등몬으로 분리함
	/// 랜덤 쿠폰 획득 상품 = 7,             /// 랜덤 쿠폰만 획득 가능한 상품 패키지    
	/// 신비한 랜덤 쿠폰 획득 상품 = 8
	/// </summary>
	public PvpItemRandomType randomType;

	/// <summary>
	/// 상품 타입으로 쓰는 보상 타입과 같은 범위의 값
	/// </summary>
	public RewardType rewardType;

	/// <summary>
	/// GP, BP, TP
	/// </summary>
	public CurrencyType currencyType;

	public int index;
	public int cnt;
	public int price;
	/// <summary>
	/// Kept as the raw integer from "is_sold_out"; no conversion to bool happens here.
	/// </summary>
	public int isSoldOut;
	public int badgeIndex;

	/// <summary>
	/// 경로) god/src/game/script/wordpress_dashboard.erl - store_info_fromJD
	/// 경로) Assets/Script/Controller/UserController.cs - AddPurchaseReward
	/// 경로) Assets/Script/Logic/DataController.cs - SetStoreInfo
	/// 경로) Assets/Script/Logic/DataController.cs - SetPvpRandomItemInfos
	/// </summary>
	/// <param name="initData">Init data.</param>
	public StoreInfo(LitJson.JsonData initData)
	{
		// Every key is read without a presence check, so the payload must carry all nine keys.
		num = initData["product_num"].ToInt();
		// Enum casts are unchecked: a number with no matching member still becomes a value of the
		// enum type without error.
		randomType = (PvpItemRandomType)initData["random_type"].ToInt();
		// The "goods_type" key fills rewardType.
		rewardType = (RewardType)initData["goods_type"].ToInt();
		index = initData["goods_index"].ToInt();
		cnt = initData["goods_cnt"].ToInt();
		price = initData["goods_price"].ToInt();
		isSoldOut = initData["is_sold_out"].ToInt();
		currencyType = (CurrencyType)initData["currency_type"].ToInt();
		badgeIndex = initData["badge_index"].ToInt();
	}
}
