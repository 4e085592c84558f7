/*
 * A single state that starts as NotSucceeded until a caller sets it.
 */
namespace lanviNix.Webservice.Classes
{
    public class ChangePasswordResult
    {
        public ChangePasswordState ChangePasswordState { get; set; } = ChangePasswordState.NotSucceeded;
    }
}
