// Stand-in for the PureMVC framework (not its code): a facade with mediator and command registries; a notification runs its command.
using System;
using System.Collections.Generic;

public interface INotification
{
    object Body { get; }
}

/// <summary>
/// Carries only a body, whereas PureMVC's Notification also has a name and a type.
/// </summary>
public class Notification : INotification
{
    public Notification(object body)
    {
        Body = body;
    }

    public object Body { get; private set; }
}

public interface ICommand
{
    void Execute(INotification notification);
}

public class SimpleCommand : ICommand
{
    public virtual void Execute(INotification notification)
    {
    }
}

public interface IMediator
{
    string MediatorName { get; }
    void OnRegister();
    void OnRemove();
}

public class Mediator : IMediator
{
    /// <summary>
    /// viewComponent is ignored in this stub, whereas PureMVC's Mediator keeps it as ViewComponent.
    /// </summary>
    public Mediator(string mediatorName, object viewComponent = null)
    {
        MediatorName = mediatorName ?? GetType().Name;
    }

    public string MediatorName { get; protected set; }
    public virtual void OnRegister() { }
    public virtual void OnRemove() { }
}

public class Facade
{
    private readonly Dictionary<string, IMediator> m_Mediators = new Dictionary<string, IMediator>();
    private readonly Dictionary<string, Func<ICommand>> m_Commands = new Dictionary<string, Func<ICommand>>();

    public virtual void RegisterMediator(IMediator mediator)
    {
        if (m_Mediators.ContainsKey(mediator.MediatorName))
        {
            return;
        }
        m_Mediators[mediator.MediatorName] = mediator;
        mediator.OnRegister();
    }

    public virtual IMediator RetrieveMediator(string mediatorName)
    {
        IMediator mediator;
        return mediatorName != null && m_Mediators.TryGetValue(mediatorName, out mediator) ? mediator : null;
    }

    public virtual IMediator RemoveMediator(string mediatorName)
    {
        IMediator mediator = RetrieveMediator(mediatorName);
        if (mediator != null)
        {
            m_Mediators.Remove(mediatorName);
            mediator.OnRemove();
        }
        return mediator;
    }

    public virtual void RegisterCommand(string notificationName, Func<ICommand> commandFactory)
    {
        m_Commands[notificationName] = commandFactory;
    }

    public virtual void RemoveCommand(string notificationName)
    {
        m_Commands.Remove(notificationName);
    }

    /// <summary>
    /// Only a registered command runs; unlike this stub, PureMVC also delivers the notification to
    /// mediators that list it among their interests.
    /// </summary>
    public virtual void SendNotification(string notificationName, object body)
    {
        Func<ICommand> factory;
        if (m_Commands.TryGetValue(notificationName, out factory))
        {
            factory().Execute(new Notification(body));
        }
    }
}
