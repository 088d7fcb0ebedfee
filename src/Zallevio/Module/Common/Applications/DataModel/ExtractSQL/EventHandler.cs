namespace Zallevio.Module.Common.Applications.DataModel.ExtractSQL
{
    public delegate void EventHandler<Exception>(Exception ex);
}
