/*
 * Drives the battle command menu for one ally at a time, using a main ring (attack or item), an
 * attack ring, an item ring and ally or enemy target rings. Input calls SelectNext,
 * SelectPrevious, Confirm and Cancel, which step through currentMenu. Picking a main option opens
 * its second ring, and picking an attack or item opens the target menu its target scheme asks for.
 * Picking a target hides everything and hands the three stored choices to the ally's
 * ExecuteAction. The setup methods must fill counts, materials and text before the rings are used,
 * since navigation indexes those arrays by currentOption.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class GuiRingManager : BattleEnum
{
    public float xOffset;
    public float yOffset;
    
    public AudioClip selectSFX;
    public AudioClip confirmSFX;
    public AudioClip cancelSFX;
    public AudioClip buzzerSFX;
    
    /// <summary>
    /// The ally this menu is serving, set by SetCurrentAlly and asked for costs and target schemes
    /// during Confirm.
    /// </summary>
    private Ally ally;
	
    public GuiDescriptionText descriptionGui;
    public GuiRing mainRing;
    public GuiRing attackRing;
    public GuiRing itemRing;
    public TargetRing allyTargetRing;
    public TargetRing enemyTargetRing;

    /// <summary>
    /// Option counts used as wrap limits by SelectNext and SelectPrevious. They are hidden from the
    /// inspector because the setup methods and SetEnemyCount and SetAllyCount overwrite them at
    /// runtime.
    /// </summary>
    [HideInInspector]
    public int mainChoices = 3;
    [HideInInspector]
    public int attackChoices = 1;
    [HideInInspector]
    public int itemChoices = 1;
    [HideInInspector]
    public int allyTargetChoices = 1;
    [HideInInspector]
    public int enemyTargetChoices = 1;
	
    /// <summary>
    /// currentMenu is the ring taking input, and currentOption is the highlighted index within it;
    /// SetActiveRing resets the index.
    /// </summary>
    private Menu currentMenu;
    private int currentOption;
	
    /// <summary>
    /// The three parts of an action: the main ring index (0 attack, 1 item), the slot on the attack
    /// or item ring, and the target index. They persist across menu changes, so Cancel can reopen
    /// the earlier ring on the same slot.
    /// </summary>
    private int choice_main;
    private int choice_secondary;
    private int choice_target;
	
    private Vector3 centerPosition;
	
    /// <summary>
    /// Text for four attack slots and five item slots, filled by the setup methods and shown as the
    /// cursor moves. A slot with no title holds empty strings.
    /// </summary>
    private string[] attackDescriptions = new string[4];
	private string[] attackTitles = new string[4];
	private int[] attackCosts = new int[4];
	private string[] itemDescriptions = new string[5];
	private string[] itemTitles = new string[5];
	
	void Start ()
	{
		// Everything starts hidden and nothing shows until SetActiveRing is called.
		HideAllRings();
	}
	public void SetCurrentAlly (Ally newAlly, Vector3 newCenterPos)
	{
        ally = newAlly;
        // Centres the ring on the ally, shifted by the offsets, at z -10. With offsets 1 and 2, an
        // ally at (4, 0) puts the ring at (5, 2, -10).
        centerPosition = new Vector3(newCenterPos.x + xOffset, newCenterPos.y + yOffset, -10);
        transform.position = centerPosition;
	}
	public void SetEnemyCount (int enemyCount)
	{
        enemyTargetChoices = enemyCount;
	}
	public void SetAllyCount (int allyCount)
	{
        allyTargetChoices = allyCount;
	}
	public void SelectNext ()
	{
        audio.PlayOneShot(selectSFX);
		// Advances and wraps to 0 on reaching the count: with mainChoices 3, option 2 becomes 3
		// and then 0. In the all-target menus no case matches, so currentOption just grows and
		// SelectOption moves nothing.
		currentOption++;
		switch (currentMenu)
		{
		case Menu.Main:
			if (currentOption == mainChoices)
			{
				currentOption = 0;
			}
			break;
		case Menu.TargetEnemy:
			if (currentOption == enemyTargetChoices)
			{
				currentOption = 0;
			}
			break;
		case Menu.TargetAlly:
			if (currentOption == allyTargetChoices)
			{
				currentOption = 0;
			}
			break;
		case Menu.Attack:
	        if (currentOption == attackChoices)
	        {
	            currentOption = 0;
	        }
			// The description follows the cursor only on the attack and item rings.
			descriptionGui.SetNewText(attackTitles[currentOption],attackDescriptions[currentOption]);
			break;
		case Menu.Item:
	        if (currentOption == itemChoices)
	        {
	            currentOption = 0;
	        }
			descriptionGui.SetNewText(itemTitles[currentOption],itemDescriptions[currentOption]);
			break;
		}
        SelectOption(currentOption);
	}
	public void SelectPrevious ()
	{
        audio.PlayOneShot(selectSFX);
		// Steps back and wraps from -1 to the last option: with enemyTargetChoices 2, option 0
		// goes to 1.
		currentOption--;
		switch (currentMenu)
		{
		case Menu.Main:
			if (currentOption == -1)
			{
				currentOption = mainChoices-1;
			}
			break;
		case Menu.TargetEnemy:
			if (currentOption == -1)
			{
				currentOption = enemyTargetChoices-1;
			}
			break;
		case Menu.TargetAlly:
			if (currentOption == -1)
			{
				currentOption = allyTargetChoices-1;
			}
			break;
		case Menu.Attack:
	        if (currentOption == -1)
	        {
	            currentOption = attackChoices-1;
	        }
			descriptionGui.SetNewText(attackTitles[currentOption],attackDescriptions[currentOption]);
			break;
		case Menu.Item:
	        if (currentOption == -1)
	        {
	            currentOption = itemChoices-1;
	        }
			descriptionGui.SetNewText(itemTitles[currentOption],itemDescriptions[currentOption]);
			break;
		}
        SelectOption(currentOption);
	}
	public void Confirm ()
	{
        audio.PlayOneShot(confirmSFX);
        
		// Each menu level stores its index in choice_main, choice_secondary or choice_target and
		// opens the next ring. Only the target menus and the Self scheme end by hiding the rings
		// and calling ExecuteAction.
		switch (currentMenu)
		{
		case Menu.Main:		// top level main ring
			choice_main = currentOption;
			switch (currentOption)
			{
			case 0:			//attack
                audio.PlayOneShot(confirmSFX);
				SetActiveRing(Menu.Attack);
				// Shows attack slot 0's text, because SetActiveRing has just reset currentOption
				// to 0.
				descriptionGui.SetNewText(attackTitles[currentOption],attackDescriptions[currentOption]);
				break;
			case 1:			//item
                // With no items, the buzzer plays and the main ring stays open.
                if (itemChoices > 0)
                {
                    audio.PlayOneShot(confirmSFX);
                    SetActiveRing(Menu.Item);
                    // SetActiveRing has just set currentOption back to 0, so this shows item slot
                    // 0's text, the slot the item ring opens on.
                    descriptionGui.SetNewText(itemTitles[currentOption],itemDescriptions[currentOption]);
                }
                else
                {
                    audio.PlayOneShot(buzzerSFX);
                }
				break;
			}
			break;
		case Menu.TargetAlly:		// choosing the target for main item or attack
			choice_target = currentOption;
			HideAllRings();
            audio.PlayOneShot(confirmSFX);
			ally.ExecuteAction(TargetScheme.Ally, choice_main, choice_secondary, choice_target);
			break;
		case Menu.TargetEnemy:		// choosing the target for main item or attack
			choice_target = currentOption;
			HideAllRings();
            audio.PlayOneShot(confirmSFX);
			ally.ExecuteAction(TargetScheme.Enemy, choice_main, choice_secondary, choice_target);
			break;
		case Menu.TargetAllAllies:		// choosing the target for main item or attack
			choice_target = currentOption;
			HideAllRings();
            audio.PlayOneShot(confirmSFX);
			// Whole-side schemes have no single target, so 0 is passed as the target index.
			ally.ExecuteAction(TargetScheme.AllAllies, choice_main, choice_secondary, 0);
			break;
		case Menu.TargetAllEnemies:		// choosing the target for main item or attack
			choice_target = currentOption;
			HideAllRings();
            audio.PlayOneShot(confirmSFX);
			ally.ExecuteAction(TargetScheme.AllEnemies, choice_main, choice_secondary, 0);
			break;
		case Menu.Attack:		// secondary attack ring
			choice_secondary = currentOption;
			// The description is hidden before the cost check, so after a buzzer the attack ring
			// stays open with no text until the cursor moves again.
			descriptionGui.Hide();
			// An attack is refused only when its juice cost exceeds the ally's current JP; a cost
			// equal to the JP is allowed.
			if (ally.GetJuiceCostByOption(currentOption) > ally.GetCurrentJP()) {
                // play sound when no JP
                audio.PlayOneShot(buzzerSFX);
			} else {
			// The chosen attack's target scheme decides which target menu opens, while Self skips
			// targeting and acts at once.
			switch (ally.ReturnAttackTargetSchemeByIntSelection(choice_secondary))
			{
			case TargetScheme.Ally:
				SetActiveRing(Menu.TargetAlly);
				break;
			case TargetScheme.Enemy:
				SetActiveRing(Menu.TargetEnemy);
				break;
			case TargetScheme.AllAllies:
				SetActiveRing(Menu.TargetAllAllies);
				break;
			case TargetScheme.AllEnemies:
				SetActiveRing(Menu.TargetAllEnemies);
				break;
			case TargetScheme.Self:
				choice_target = currentOption;
				HideAllRings();
                audio.PlayOneShot(confirmSFX);
				ally.ExecuteAction(TargetScheme.Self, choice_main, choice_secondary, choice_target);
				break;
			}
			}
			break;
		case Menu.Item:		// secondary item ring
			choice_secondary = currentOption;
			descriptionGui.Hide();
			// Items follow the same scheme routing as attacks, but with no cost check.
			switch (ally.ReturnItemTargetSchemeByIntSelection(choice_secondary))
			{
			case TargetScheme.Ally:
				SetActiveRing(Menu.TargetAlly);
				break;
			case TargetScheme.Enemy:
				SetActiveRing(Menu.TargetEnemy);
				break;
			case TargetScheme.AllAllies:
				SetActiveRing(Menu.TargetAllAllies);
				break;
			case TargetScheme.AllEnemies:
				SetActiveRing(Menu.TargetAllEnemies);
				break;
			case TargetScheme.Self:
				choice_target = currentOption;
				HideAllRings();
                audio.PlayOneShot(confirmSFX);
				ally.ExecuteAction(TargetScheme.Self, choice_main, choice_secondary, choice_target);
				break;
			}
			break;
		}
	}
	public void Cancel ()
	{
        // Walks one level back. From a target menu it returns to the attack or item ring on the
        // slot picked before, and from those rings to the main ring. At the main ring it only
        // plays the buzzer.
        switch (currentMenu)
        {
        case Menu.Main:
            audio.PlayOneShot(buzzerSFX);
            break;
        case Menu.TargetEnemy:
        case Menu.TargetAllEnemies:
            audio.PlayOneShot(cancelSFX);
            switch (choice_main)
            {
            case 0:
                // choice_main tells which second ring led here. SetActiveRing reselects
                // choice_secondary, so the text shown is for that same attack slot.
                SetActiveRing(Menu.Attack, choice_secondary);
                descriptionGui.SetNewText(attackTitles[currentOption],attackDescriptions[currentOption]);
                break;
            case 1:
                SetActiveRing(Menu.Item, choice_secondary);
                break;
            }
            break;
        case Menu.TargetAlly:
        case Menu.TargetAllAllies:
            audio.PlayOneShot(cancelSFX);
            switch (choice_main)
            {
            case 0:
                SetActiveRing(Menu.Attack, choice_secondary);
                descriptionGui.SetNewText(attackTitles[currentOption],attackDescriptions[currentOption]);
                break;
            case 1:
                SetActiveRing(Menu.Item, choice_secondary);
                break;
            }
            break;
        case Menu.Attack:
            audio.PlayOneShot(cancelSFX);
            descriptionGui.Hide();
            SetActiveRing(Menu.Main);
            break;
        case Menu.Item:
            audio.PlayOneShot(cancelSFX);
            descriptionGui.Hide();
            // Reopens the main ring on option 1, the item entry, so the cursor lands where the
            // player came from; leaving the attack ring lands on 0.
            SetActiveRing(Menu.Main, 1);
            break;
        }
	}
	/// <summary>
	/// Makes one ring the only visible one and moves its cursor to newSelection. The all-target
	/// menus instead place a cursor over every target and leave currentOption unchanged.
	/// </summary>
	public void SetActiveRing (Menu newActiveRing, int newSelection = 0)
	{
	    switch (newActiveRing)
	    {
	        case Menu.Main:
	            currentMenu = Menu.Main;
	            HideAllRings();
	            mainRing.Show();
	            SelectOption(newSelection);
	            break;
	        case Menu.Attack:
	            currentMenu = Menu.Attack;
	            HideAllRings();
	            attackRing.Show();
	            SelectOption(newSelection);
	            break;
	        case Menu.Item:
	            currentMenu = Menu.Item;
	            HideAllRings();
	            itemRing.Show();
	            SelectOption(newSelection);
	            break;
	        case Menu.TargetEnemy:
	            currentMenu = Menu.TargetEnemy;
	            HideAllRings();
	            enemyTargetRing.Show();
	            SelectOption(newSelection);
	            break;
	        case Menu.TargetAlly:
	            currentMenu = Menu.TargetAlly;
	            HideAllRings();
	            allyTargetRing.Show();
	            SelectOption(newSelection);
	            break;
	        case Menu.TargetAllAllies:
	            currentMenu = Menu.TargetAllAllies;
	            HideAllRings();
	            allyTargetRing.ShowAllExtraCursors();
	            break;
	        case Menu.TargetAllEnemies:
	            currentMenu = Menu.TargetAllEnemies;
	            HideAllRings();
	            enemyTargetRing.ShowAllExtraCursors();
	            break;
	    }
	}
	/// <summary>
	/// TargetRing.Hide also destroys any extra cursors made for whole-side targeting.
	/// </summary>
	public void HideAllRings ()
	{
	    mainRing.Hide();
	    attackRing.Hide();
	    itemRing.Hide();
	    allyTargetRing.Hide();
	    enemyTargetRing.Hide();
	}
	/// <summary>
	/// Records the option and moves the active ring's cursor. The all-target menus have no single
	/// cursor, so no case handles them.
	/// </summary>
	public void SelectOption(int option)
	{
		currentOption = option;
		switch (currentMenu)
		{
		case Menu.Main:
			mainRing.SetCurrentSelection(option);
			break;
		case Menu.Attack:
			attackRing.SetCurrentSelection(option);
			break;
		case Menu.Item:
			itemRing.SetCurrentSelection(option);
			break;
		case Menu.TargetEnemy:
			enemyTargetRing.SetCurrentSelection(option);
			break;
		case Menu.TargetAlly:
			allyTargetRing.SetCurrentSelection(option);
			break;
		}
	}
	/// <summary>
	/// Only Main and Item are set here, and any other menu value changes nothing. The count becomes
	/// the wrap limit used by navigation.
	/// </summary>
	public void SetupRing (int optionCount, List<Material> newMaterials, Menu ring)
	{
	    switch (ring)
	    {
	    case Menu.Main:
	        mainChoices = optionCount;
	        mainRing.SetMaterials(optionCount, newMaterials);
	        break;
	    case Menu.Item:
	        itemChoices = optionCount;
	        itemRing.SetMaterials(optionCount, newMaterials);
	        break;
	    }
	}	
	public void SetupAttackRing (int optionCount, List<Material> newMaterials, Menu ring, string[] newAttackTitles, string[] newAttackDescriptions, int[] newAttackCosts)
	{
		// The count and materials are applied only for Menu.Attack, but the text arrays are filled
		// whatever ring is passed.
		if (ring == Menu.Attack) {
			attackChoices = optionCount;
			attackRing.SetAttackMaterials(optionCount, newMaterials);
		}
	    // Reads exactly four entries, so each array passed needs at least four. A null title
	    // clears that slot to empty text and zero cost: titles {A, B, null, null} leave slots 2
	    // and 3 blank.
	    for (int i = 0;i<4;i++)
	    {
	        if (newAttackTitles [i] != null) {
	            attackTitles [i] = newAttackTitles [i];
		        attackDescriptions[i] = newAttackDescriptions [i];
		        attackCosts [i] = newAttackCosts [i];
		    } else {
		        attackTitles [i] = "";
		        attackDescriptions[i] = "";
		        attackCosts [i] = 0;
		    }
	    }
	}
	public void SetupItemRing (int optionCount, List<Material> newMaterials, string[] newItemTitles, string[] newItemDescriptions)
	{
	    itemChoices = optionCount;
	    itemRing.SetMaterials(optionCount, newMaterials);
	    // Follows the same pattern for five item slots, so the title and description arrays need
	    // at least five entries.
	    for (int i = 0;i<5;i++)
	    {
	        if (newItemTitles [i] != null) {
	            itemTitles [i] = newItemTitles [i];
		        itemDescriptions[i] = newItemDescriptions [i];
		    } else {
		        itemTitles [i] = "";
		        itemDescriptions[i] = "";
		    }
	    }
	}
}
