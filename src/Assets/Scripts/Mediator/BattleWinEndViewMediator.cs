/// <summary>
/// Passes rank and experience updates on to BattleWinEndView. The fail view's mediator extends it,
/// so both end views work through it.
/// </summary>
public class BattleWinEndViewMediator : Mediator
{
    BattleWinEndView m_BattleWinEndView;

    public BattleWinEndViewMediator(string mediatorName, object viewComponent = null) : base(mediatorName, viewComponent)
    {
        // The view passed in must be a BattleWinEndView or a subclass of it.
        m_BattleWinEndView = (BattleWinEndView)viewComponent;
    }

    public void ChangePlayerRank(int value)
    {
        m_BattleWinEndView.ChangePlayerRank(value);
    }

    public void ChangePlayerExp(int value)
    {
        m_BattleWinEndView.ChangePlayerExp(value);
    }
}
