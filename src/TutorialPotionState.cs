/// <summary>
/// The potion tutorial's steps in order. None is a tutorial not started yet: its first step.
/// TutorialStep3 is the step from which the act selection leads it on (the campaign is open).
/// </summary>
public enum TutorialPotionState
{
    PressHereDailyFooter, PressHereQuest, PressReclaim, PressConfirmReclaim,
    Conversation1, PressMarket,
    Conversation2, PressBuyPotion, PressConfirmBuyPotion,
    Conversation3, PressCampaignFooter, PressCampaign, PressStartAct,
    Conversation4, PressEquipPotion,
    Conversation5, PressPlusPotion, PressPotionAdd,
    Conversation6,
    None = PressHereDailyFooter,
    TutorialStep3 = PressCampaign
}
