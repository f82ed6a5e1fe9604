/*
 * Holds the player's VIP state: experience, progress percentage, grade, the count needed for the
 * next grade, and a bonus count. The constructor fills everything except the bonus count from
 * JSON. The two reset methods overwrite only some fields after a store bonus reset.
 * StageRestrictInfo reads Grade to pick the VIP-based try and reset caps.
 */
using UnityEngine;
using LitJson;

public class VipInfo
{
    #region field & constructor

    private int exp;

    private float percentage;

    private int grade;

    private int nextVipNeedCount;

    /// <summary>
    /// Starts at 0 and changes only through ResetSoulStoneVipData or the setter.
    /// </summary>
    private int bounsCount;

    #endregion

    #region property

    public VipInfo(JsonData initData)
    {
        this.exp = initData["vip_exp"].ToInt();
        this.percentage = initData["vip_percentage"].ToFloat();
        this.grade = initData["vip_grade"].ToInt();
        this.nextVipNeedCount = initData["vip_need_cnt"].ToInt();
    }

    /// <summary> 영혼석 상점 Vip 보너스 칸 초기화시 VIP 데이터 리셋 </summary>
    public void ResetSoulStoneVipData(JsonData resetData)
    {
        // Experience is left unchanged, and the bonus count is updated together with grade and
        // progress.
        this.percentage = resetData["vip_percentage"].ToFloat();
        this.grade = resetData["vip_grade"].ToInt();
        this.nextVipNeedCount = resetData["vip_need_cnt"].ToInt();
        this.bounsCount = resetData["vip_bonus_cnt"].ToInt();
    }

    /// <summary> 패키지 Vip 보너스 칸 초기화시 VIP 상태 리셋 </summary>
    public void ResetPackageVipData(JsonData resetData)
    {
        // Experience and the bonus count are left unchanged.
        this.grade = resetData["vip_grade"].ToInt();
        this.percentage = resetData["vip_percentage"].ToFloat();
        this.nextVipNeedCount = resetData["vip_need_cnt"].ToInt();
    }

    public int Exp
    {
        get
        {
            return this.exp;
        }

        set
        {
            this.exp = value;
        }
    }

    public int Grade
    {
        get
        {
            return this.grade;
        }

        set
        {
            this.grade = value;
        }
    }

    public float Percentage
    {
        get
        {
            return this.percentage;
        }

        set
        {
            this.percentage = value;
        }
    }

    public int NextVipNeedCount
    {
        get
        {
            return this.nextVipNeedCount;
        }

        set
        {
            this.nextVipNeedCount = value;
        }
    }

    public int BounsCount
    {
        get
        {
            return this.bounsCount;
        }

        set
        {
            this.bounsCount = value;
        }
    }
    #endregion

    public static void RefreshVipInfo(JsonData initData)
    {
    }
}
