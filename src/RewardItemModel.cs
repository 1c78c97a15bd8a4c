/*
 * Bindable data model for one reward entry in the UI. Setters go through SetProperty with the
 * property's name so bound views are notified. Getter-only members return backing fields or
 * compute values. Content comes from the constructors or from SetRewardItemInfo and
 * SetRewardItemBaseInfo, which look items up in GameDataSet by type and ID. Those methods write
 * several fields directly, without notices. ForceRefreshItemInfo raises change notices for every
 * property, which covers those direct writes.
 */
using UnityEngine;

using Gravity.DataBinding;

using Gravity.ColorRoad;

public class RewardItemModel : BindableObject, IItemModel
{
    /// <summary>
    /// Has no setter. itemType is written only by SetRewardItemInfo(RewardItemModel) and
    /// SetRewardItemBaseInfo.
    /// </summary>
    public Gravity.ColorRoad.ItemType ItemType
    {
        get
        {
            return itemType;
        }
    }

    public string ItemID
    {
        get
        {
            return itemID;
        }
        set
        {
            itemID = value;
        }
    }

    /// <summary>
    /// AssetName and GradeName both return empty strings.
    /// </summary>
    public string AssetName
    {
        get
        {
            return "";
        }
    }

    /// <summary>
    /// Reads the same backing field as IconName.
    /// </summary>
    public string ItemIcon
    {
        get
        {
            return iconName;
        }
    }

    public string GradeName
    {
        get
        {
            return "";
        }
    }

    public string FrameName
    {
        get
        {
            return frameName;
        }
        set
        {
            this.SetProperty(ref frameName, value, "FrameName");
        }
    }

    public string IconName
    {
        get
        {
            return iconName;
        }
        set
        {
            this.SetProperty(ref iconName, value, "IconName");
        }
    }

    public string IconBGName
    {
        get
        {
            return iconBGName;
        }
        set
        {
            this.SetProperty(ref iconBGName, value, "IconBGName");
        }
    }

    public string Name
    {
        get
        {
            return name;
        }
        set
        {
            this.SetProperty(ref name, value, "Name");
        }
    }

    public string NameFormat
    {
        get
        {
            return nameFormat;
        }
        set
        {
            this.SetProperty(ref nameFormat, value, "NameFormat");
        }
    }

    public string Desc
    {
        get
        {
            return desc;
        }
        set
        {
            this.SetProperty(ref desc, value, "Desc");
        }
    }

    public string LevelDesc
    {
        get
        {
            return levelDesc;
        }
        set
        {
            this.SetProperty(ref levelDesc, value, "LevelDesc");
        }
    }

    public string BagDesc
    {
        get
        {
            return bagDesc;
        }
        set
        {
            this.SetProperty(ref bagDesc, value, "BagDesc");
        }
    }

    public string CollectCount
    {
        get
        {
            return collectCount;
        }
        set
        {
            this.SetProperty(ref collectCount, value, "CollectCount");
        }
    }

    public bool CanUseDetailCommand
    {
        get
        {
            return canUseDetailCommand;
        }
        set
        {
            this.SetProperty(ref canUseDetailCommand, value, "CanUseDetailCommand");
        }
    }

    public bool CanUseGlowBg
    {
        get
        {
            return canUseGlowBg;
        }
        set
        {
            this.SetProperty(ref canUseGlowBg, value, "CanUseGlowBg");
        }
    }

    public bool IsGetReward
    {
        get
        {
            return isGetReward;
        }
        set
        {
            this.SetProperty(ref isGetReward, value, "IsGetReward");
        }
    }

    public bool IsExtraGive
    {
        get
        {
            return isExtraGive;
        }
        set
        {
            this.SetProperty(ref isExtraGive, value, "IsExtraGive");
        }
    }

    public bool EnableSpringAnimation
    {
        get
        {
            return enableSpringAnimation;
        }
        set
        {
            this.SetProperty(ref enableSpringAnimation, value, "EnableSpringAnimation");
        }
    }

    public bool IsShowCount
    {
        get
        {
            return isShowCount;
        }
        set
        {
            this.SetProperty(ref isShowCount, value, "IsShowCount");
        }
    }

    public bool IsSGrade
    {
        get
        {
            return isSGrade;
        }
        set
        {
            this.SetProperty(ref isSGrade, value, "IsSGrade");
        }
    }

    public string FxName
    {
        get
        {
            return fxName;
        }
        set
        {
            this.SetProperty(ref fxName, value, "FxName");
        }
    }

    /// <summary>
    /// IsShowCount and CollectCount are updated only when SetProperty returns true. Setting 5 gives
    /// IsShowCount true and CollectCount "5". Setting 0 on a fresh model changes nothing, so
    /// IsShowCount stays false and CollectCount stays null.
    /// </summary>
    public int Count
    {
        get
        {
            return count;
        }
        set
        {
            if (this.SetProperty(ref count, value, "Count"))
            {
                IsShowCount = (count != 0);
                CollectCount = count.ToString();
            }
        }
    }

    public int PreOwnItemCount
    {
        get
        {
            return preOwnItemCount;
        }

        set
        {
            this.SetProperty(ref preOwnItemCount, value, "PreOwnItemCount");
        }
    }

    /// <summary>
    /// Computed by ItemCount on every read and never stored. No setter raises a notice for it.
    /// </summary>
    public int OwnItemCount
    {
        get
        {
            return ItemCount();
        }
    }

    /// <summary>
    /// Built from the backing fields, so a name of "Gem" and a count of 3 give "Gemx3".
    /// </summary>
    public string FormatNameCount
    {
        get
        {
            return string.Format("{0}x{1}", this.name, this.count);
        }
    }

    public ICommand FlyFinishCommand
    {
        get
        {
            return flyFinishCommand;
        }
        set
        {
            this.SetProperty(ref flyFinishCommand, value, "FlyFinishCommand");
        }
    }

    public ICommand ShowRewardDetailCommand
    {
        get
        {
            return showRewardDetailCommand;
        }
        set
        {
            this.SetProperty(ref showRewardDetailCommand, value, "ShowRewardDetailCommand");
        }
    }
    public RewardItemModel()
    {
    }

    /// <summary>
    /// Assigning through the Count property runs its setter, so IsShowCount and CollectCount are
    /// derived here as well.
    /// </summary>
    public RewardItemModel(string iconName, int count)
    {
        this.IconName = iconName;
        this.Count = count;
        this.ShowRewardDetailCommand = new RelayCommand(ClickIconAction);
    }

    public RewardItemModel(string id, string icoName, int count)
    {
        this.ItemID = id;
        this.IconName = icoName;
        this.Count = count;
        this.ShowRewardDetailCommand = new RelayCommand(ClickIconAction);
    }

    /// <summary>
    /// Depends on GameDataSet holding an entry for the item's ID when its type is Currency or
    /// Fragment.
    /// </summary>
    public RewardItemModel(Reward data)
    {
        this.SetRewardItemInfo(data.ItemType, data.ItemID, data.Amount);
    }

    /// <summary>
    /// Returns what the player holds of this item. Only a Currency item whose data has CurrencyType
    /// Diamond reads PlayerCharacter.Diamond, cast to int. Unknown IDs, other currencies and other
    /// item types all give 0.
    /// </summary>
    public int ItemCount()
    {
        var bagManager = BagManager.Instance;
        int itemCount = 0;

        switch (ItemType)
        {
            case Gravity.ColorRoad.ItemType.Currency:
                {
                    var itemData = GameDataSet.Instance.GetCurrencyItemData(ItemID);
                    if (itemData != null)
                    {
                        switch (itemData.CurrencyType)
                        {
                            case CurrencyType.Diamond:
                                itemCount = (int)PlayerCharacter.Instance.Diamond; break;
                            default:
                                itemCount = 0; break;
                        }
                    }
                }
                break;
        }

        return itemCount;
    }

    private void ClickIconAction()
    {
    }

    /// <summary>
    /// Copies mostly by writing backing fields, so only IconName and the new command notify views;
    /// ForceRefreshItemInfo notifies the rest. count and collectCount are copied raw, so
    /// isShowCount is not recalculated. bagDesc, nameFormat, fxName, preOwnItemCount and the flags
    /// other than canUseDetailCommand are not copied.
    /// </summary>
    public void SetRewardItemInfo(RewardItemModel other)
    {
        this.itemType = other.itemType;
        this.itemID = other.itemID;
        this.IconName = other.IconName;
        this.iconBGName = other.iconBGName;
        this.name = other.name;
        this.desc = other.desc;
        this.levelDesc = other.levelDesc;
        this.collectCount = other.collectCount;
        this.canUseDetailCommand = other.canUseDetailCommand;
        this.count = other.count;
        this.frameName = other.frameName;
        this.ShowRewardDetailCommand = new RelayCommand(ClickIconAction);
    }

    /// <summary>
    /// The command is assigned before the lookup, so it exists even when the type falls to the
    /// default branch.
    /// </summary>
    public void SetRewardItemInfo(ItemType itemType, string itemID, int amount)
    {
        this.ShowRewardDetailCommand = new RelayCommand(ClickIconAction);
        this.SetRewardItemBaseInfo(itemType, itemID, amount);
    }

    /// <summary>
    /// For Currency items, sets Count to the configured Amount and adds the Amount of the item
    /// named by Extra when that entry exists. For example, 100 plus an Extra item of 20 gives 120.
    /// Other types are left unchanged.
    /// </summary>
    public void RewardItemIdentify()
    {
        if (this.itemType == Gravity.ColorRoad.ItemType.Currency)
        {
            CurrencyItemData data = GameDataSet.Instance.GetCurrencyItemData(this.itemID);
            this.Count = data.Amount;
            if (!string.IsNullOrEmpty(data.Extra))
            {
                CurrencyItemData itemData = GameDataSet.Instance.GetCurrencyItemData(data.Extra);
                if (itemData != null)
                {
                    this.Count += itemData.Amount;
                }
            }
        }
    }

    /// <summary>
    /// Sets the type and ID, then fills display fields from GameDataSet. Currency reads
    /// CurrencyItemData; Fragment reads AvatarData and uses its ItemBgName as the icon. Any other
    /// type only logs a warning, and earlier field values stay. name, desc and bagDesc are written
    /// without notices, while IconName and Count notify.
    /// </summary>
    public void SetRewardItemBaseInfo(ItemType itemType, string itemID, int amount)
    {
        GameDataSet gameData = GameDataSet.Instance;

        this.itemType = itemType;
        this.itemID = itemID;

        switch (itemType)
        {
            case ItemType.Currency:
                {
                    CurrencyItemData itemData = gameData.GetCurrencyItemData(itemID);
                    this.IconName = itemData.IconName;
                    this.iconBGName = "";
                    this.name = itemData.Name;
                    this.Count = amount;
                    this.desc = itemData.Description;
                    this.bagDesc = itemData.Description;
                }
                break;
            case ItemType.Fragment:
                {
                    AvatarData avatarData = gameData.GetFragmentItemData(itemID);
                    this.IconName = avatarData.ItemBgName;
                    this.iconBGName = "";
                    this.name = avatarData.ItemName;
                    this.Count = amount;
                    this.desc = avatarData.Description;
                    this.bagDesc = avatarData.Description;
                }
                break;
            default:
                Debug.LogWarning("Invalid ItemType.");
                break;
        }
    }

    /// <summary>
    /// Raises change notices for every property, covering fields that were assigned directly
    /// without SetProperty.
    /// </summary>
    public void ForceRefreshItemInfo()
    {
        NotifyAllPropertiesChanged();
    }

    private ItemType itemType;
    private string itemID;
    private string frameName;
    private string iconName;
    private string iconBGName;
    private string name;
    private string nameFormat;
    private string desc;
    private string levelDesc;
    private string bagDesc;
    private string collectCount;
    /// <summary>
    /// All display flags start false. Within this class, only the Count setter changes isShowCount.
    /// </summary>
    private bool canUseDetailCommand = false;
    private bool canUseGlowBg = false;
    private bool isGetReward = false;
    private bool isExtraGive = false;
    private bool enableSpringAnimation = false;
    private bool isShowCount = false;
    private bool isSGrade = false;
    private string fxName;
    private int count = 0;
    private int preOwnItemCount = 0;
    private ICommand flyFinishCommand = null;
    private ICommand showRewardDetailCommand = null;
}
