/*
 * Forwards countdown text, rank lists and the eaten-opponent count from commands to the play view
 * unchanged, except that the count is converted to int.
 */
using ZallaVexFramework;
using welvabex;
using System.Collections.Generic;

public class ClassicalPlayViewMediator : Mediator
{
    ClassicalPlayView m_ClassicalPlayView;
    public ClassicalPlayViewMediator(string mediatorName, object viewComponent = null) : base(mediatorName, viewComponent)
    {
        // A view component of another type makes this cast throw.
        m_ClassicalPlayView = (ClassicalPlayView)viewComponent;
    }
    public void ChangGameCutDown(string value)
    {
        m_ClassicalPlayView.ChangGameCutDown(value);
    }

	public void ChangRankInfo(List<PlayerRankData> value)
	{
        m_ClassicalPlayView.SetRankInfo(value);
    }

    public void ChangEatOther(EntryptInt value)
    {
        m_ClassicalPlayView.ChangEatOther((int)value);
    }

}
