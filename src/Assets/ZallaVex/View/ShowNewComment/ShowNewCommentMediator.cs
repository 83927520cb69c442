/*
 * Mediator that casts its view component to ShowNewComment and forwards SetEvent to it; a view of
 * any other type makes the constructor throw InvalidCastException.
 */
using UnityEngine;

public class ShowNewCommentMediator : Mediator
{
    private ShowNewComment m_ShowNewComment;
    public ShowNewCommentMediator(string mediatorName, object viewComponent = null) : base(mediatorName, viewComponent)
    {
        m_ShowNewComment = (ShowNewComment)viewComponent;
    }

    public void SetEvent(UnityEngine.Events.UnityAction goEvent, UnityEngine.Events.UnityAction noEvent)
    {
        m_ShowNewComment.SetEvent(goEvent,noEvent);
    }
}
