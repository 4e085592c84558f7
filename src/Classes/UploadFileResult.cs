/*
 * Wraps an upload outcome that reads Failed until a caller sets another state.
 */
namespace lanviNix.Webservice.Classes
{
	public class UploadFileResult 
	{
		public UploadFileResult()
		{
			UploadFileState = UploadFileState.Failed;
		}

		public UploadFileState UploadFileState { get; set; }
	}
}
