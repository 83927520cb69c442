/// <summary>
/// Mediator for the fail end view. It adds the kill-name update to the rank and experience updates
/// it inherits.
/// </summary>
public class BattleFailEndViewMediator : BattleWinEndViewMediator
{
    BattleFailEndView m_BattleFailEndView;

    public BattleFailEndViewMediator(string mediatorName, object viewComponent = null) : base(mediatorName, viewComponent)
    {
        // The view passed in must be a BattleFailEndView, or this cast throws.
        m_BattleFailEndView = (BattleFailEndView)viewComponent;
    }

    public void ChangeKillName(string value)
    {
        m_BattleFailEndView.ChangeKillName(value);
    }
}
