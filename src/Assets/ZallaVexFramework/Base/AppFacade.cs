namespace ZallaVexFramework.Base
{
    // The views' PureMVC facade: their mediators and commands.
    public class AppFacade : Facade
    {
    }
}
