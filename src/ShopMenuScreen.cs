/*
 * Runs the shop hub. Open finds the ShopSectionScreen in the scene and sets the banner text. Each
 * handler tells that screen which section to show, then opens it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopMenuScreen : RT_UIBaseScreen
{	
	private ShopSectionScreen ShopSectionUI;
		
	protected override void Build()
	{		
		ArrayNameInLocaliz = "ShopMenuScreen";
        base.Build();
	}
	
	//---------------------------
	
	public override void Open ()
	{		
		base.Open();

		// Looked up on every Open. The handlers depend on this lookup, so they must not run before
		// the screen has been opened.
		ShopSectionUI = (ShopSectionScreen) FindObjectOfType(typeof(ShopSectionScreen));
		
        HelpUI.ChildTxt(RootGO.transform.Find("RuleBackground"), "Text").text = Localiz.Native("ЛЮБАЯ ПОКУПКА НАВСЕГДА ОТКЛЮЧАЕТ РЕКЛАМУ И ДАЁТ ОФЛАЙН-РЕЖИМ");
	}
	
	protected override void Localize() 
	{        
        base.Localize();
	}
	
	public void ChooseShopMoneyHandler()
	{
		ShopSectionUI.SetSectionBeforeOpening(EShopSection.Money);
		UIC.OpenScreen(EUIScreen.ShopSection);
	}
	
	public void ChooseShopGoldHandler()
	{
		ShopSectionUI.SetSectionBeforeOpening(EShopSection.Gold);
		UIC.OpenScreen(EUIScreen.ShopSection);
	}
	
	public void ChooseShopSetsHandler()
	{
		ShopSectionUI.SetSectionBeforeOpening(EShopSection.Packs);
		UIC.OpenScreen(EUIScreen.ShopSection);
	}
}
