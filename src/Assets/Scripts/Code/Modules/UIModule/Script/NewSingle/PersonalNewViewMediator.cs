/*
 * Mediator bound to a PersonalNewView cast from its view component. It relays slider and points
 * values unchanged to that view for the commands PersonalNewView registers while open.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PersonalNewViewMediator : Mediator
{
    public PersonalNewView m_PersonalNewView;

    public PersonalNewViewMediator(string mediatorName, object viewComponent = null)
        : base(mediatorName, viewComponent)
    {
        m_PersonalNewView = (PersonalNewView)viewComponent;
    }

    public void ChangeSlider(float value)
    {
        m_PersonalNewView.ChangeSlider(value);
    }

    public void ChangeCard(int value)
    {
        m_PersonalNewView.ChangeCard(value);
    }
}
