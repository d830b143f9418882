/*
 * Holds an HTTP status code, sub-status and description, defaulting to 200 OK, and copies the code
 * and description onto a response.
 */
using System.Web;

namespace org.ralnovel.Web.Mvc
{
	public class ServiceResponseState
	{
		public int StatusCode { get; set; }
		public int SubStatusCode { get; set; }
		public string StatusDescription { get; set; }

		public ServiceResponseState()
		{
			StatusCode = 200;
			SubStatusCode = 0;
			StatusDescription = "OK";
		}

		public void ConfigureResponse(System.Web.HttpResponseBase response)
		{
			response.StatusCode = StatusCode;
			response.StatusDescription = StatusDescription;
		}

	}
}
