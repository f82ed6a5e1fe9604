/*
 * Describes one store product read from JSON: its code, price, sort order, store id, store type
 * and the packages it grants. Each package_info entry becomes a PackageInfo, kept in order.
 */
using System.Collections.Generic;
using LitJson;

public class ProductInfo
{
	//상품 코드,고유 아이디
	private int productCode;
    //상품 가격
	private int price;
    //상품 순서
	private int sortOrder;
	//발급할 ID
	private string productId;
    //상점 타입
	private StoreType storeType;
    //구매한 Product 인지 여부
    private bool isSoldOut; 
    //상품에 대한 세부 패키지 정보.
    private List<PackageInfo> packgeInfos = new List<PackageInfo>();
	public ProductInfo(JsonData initData)
	{
		productCode = initData ["product_code"].ToInt();
		price = initData ["product_price"].ToInt();
		productId = initData ["product_id"].ToString();
		storeType = (StoreType)initData ["store_type"].ToInt ();
		sortOrder = initData ["sort_order"].ToInt ();
        // The sold-out state never comes from the JSON; it starts false and changes only through
        // the IsSoldOut setter.
        isSoldOut = false;
        for (int i = 0; i < initData["package_info"].Count; i++)
        {
            PackageInfo packgeInfo = new PackageInfo(initData["package_info"][i]);
            packgeInfos.Add(packgeInfo);
        }
	    
	}

	public int ProductCode
	{
		get{ return productCode;}
	}

	public int Price
	{
		get{ return price;}
	}

	public string ProductId
	{
		get{ return productId;}
	}
    public StoreType StoreType
    {
        get{ return storeType;}
    }

	/// <summary>
	/// Returns the live list, so callers that modify it change this product's packages.
	/// </summary>
	public List<PackageInfo> PackgeInfos
	{
		get{ return packgeInfos;}
	}

	public int SortOrder
	{
		get{ return sortOrder;}
	}
	public bool IsSoldOut
	{
		get{ return isSoldOut;}
		set{ isSoldOut=value;}
	}

}
