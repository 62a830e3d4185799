/*
 * Lists gem purchases from the shop's IAP group inside a child IAPContainer. Awake loads the slot
 * prefab. On the first show, the dialog looks up a container for the group named "IAP" and creates
 * one with that prefab and parent if ShopManager has none. ShopManager then builds the group.
 * After every show finishes, each text-icon group in the dialog is realigned.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SIS;
using Simple_Utility_Template;

public class ShopGemDialog : BaseDialog
{
	private IAPContainer iapContainter;
	private IAPItem slotIAPPrototype;
	private bool m_hasInitShop;
	Button btnCancel;
	private void Awake()
	{

        
        iapContainter = GetComponentInChildren<IAPContainer>();
 
        slotIAPPrototype = Resources.Load<IAPItem>("Prefab/slot_iap");

		m_hasInitShop = false;
		btnCancel = transform.Find("btn_cancel").GetComponent<Button>();
		btnCancel.onClick.AddListener(()=>{
			 DialogManager.Instance.HideDialog(this);
		});
	}

	private void Start()
	{
       
    }

	public override void OnSetup(DialogParam param = null)
    {
        base.OnSetup( param );
    }

	//----------------------------------------------------------------------------------------
	// ANIMATION
	//----------------------------------------------------------------------------------------
	protected override void OnBeginShowAnimation()
	{
		base.OnBeginShowAnimation();
		// Runs once per dialog instance; later shows reuse the slots already built.
		if (!m_hasInitShop)
		{
			m_hasInitShop = true;
			IAPGroup group = IAPManager.GetInstance().IAPs.Find(iapGroup => iapGroup.name == "IAP");
			ShopContainer container = ShopManager.GetInstance().GetContainer(group.id);
			if (container == null)
			{
				container = new ShopContainer();
				container.id = group.id;
				container.prefab = slotIAPPrototype.gameObject;
				container.parent = iapContainter;
				ShopManager.GetInstance().AddNewContainer(container);
			}

			ShopManager.GetInstance().InitForGroup(group);

		}
	}

	protected override void OnEndShowAnimation()
	{
		base.OnEndShowAnimation();
		// Realignment runs on every show, not only the first.
		AutoAlignTextIconGroup[] listText = GetComponentsInChildren<AutoAlignTextIconGroup>();
		foreach(var t in listText){
			t.DoAlign();
		}
	}
}
