/// <summary>
/// Passes kill-count and remaining-hole updates from the commands on to BattlePlayView.
/// </summary>
public class BattlePlayViewMediator : Mediator
{
    BattlePlayView m_BattlePlayView;

    public BattlePlayViewMediator(string mediatorName, object viewComponent = null) : base(mediatorName, viewComponent)
    {
        // The view passed in must be a BattlePlayView, or this cast throws.
        m_BattlePlayView = (BattlePlayView)viewComponent;
    }

    public void ChangePlayerKill(int value)
    {
        m_BattlePlayView.ChangePlayerKill(value);
    }

    public void ChangeLastHole(int value)
    {
        m_BattlePlayView.ChangeLastHole(value);
    }
}
