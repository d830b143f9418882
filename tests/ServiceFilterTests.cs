/*
 * Tests the service filters by calling them directly with MVC contexts built on small test doubles
 * instead of a web host. HydrateServiceModelAttribute reads the posted body as JSON or SXON into
 * the action's model, and DehydrateServiceModelAttribute turns the ViewResult back into a response
 * in the same format. HandleServiceExceptionAttribute writes a ServiceFault with a status code for
 * requests in these formats and leaves other content types unhandled. The helpers follow MVC's
 * order: OnActionExecuting, OnActionExecuted, then ExecuteResult on whatever result the filter
 * left.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Xml.Linq;
using org.ralnovel.Web.Mvc;
using org.ralnovel.Xml;
using Xunit;

namespace org.ralnovel.Tests
{
	/// <summary>
	/// Runs the service filters through their own calls; the test doubles below do the host's part.
	/// </summary>
	public class ServiceFilterTests
	{
		public class Order
		{
			public string Name { get; set; }
			public int Count { get; set; }
		}

		private class OrderController : Controller
		{
			/// <summary>
			/// Never run; it only gives the reflected action descriptor a real method.
			/// </summary>
			public ActionResult Place()
			{
				return View();
			}
		}

		/// <summary>
		/// One descriptor shared by all tests, needed to build the action executing and executed
		/// contexts.
		/// </summary>
		private static readonly ActionDescriptor Place = new ReflectedActionDescriptor(typeof(OrderController).GetMethod("Place"), "Place", new ReflectedControllerDescriptor(typeof(OrderController)));

		private class TestRequest : HttpRequestBase
		{
			private readonly byte[] _body;

			public TestRequest(string contentType, string body)
			{
				ContentType = contentType;
				_body = Encoding.UTF8.GetBytes(body);
			}

			public override string ContentType { get; set; }
			/// <summary>
			/// The body is encoded as UTF-8 in the constructor, so the reported encoding must match
			/// it.
			/// </summary>
			public override Encoding ContentEncoding { get; set; } = Encoding.UTF8;
			public override string HttpMethod => "POST";
			/// <summary>
			/// A new MemoryStream on each access, so every reader starts at position 0 of the body.
			/// </summary>
			public override Stream InputStream => new MemoryStream(_body);
			public override int TotalBytes => _body.Length;

			/// <summary>
			/// Returns the first count bytes of the body, copied into a new array.
			/// </summary>
			public override byte[] BinaryRead(int count)
			{
				byte[] bytes = new byte[count];
				Array.Copy(_body, bytes, count);
				return bytes;
			}
		}

		private class TestResponse : HttpResponseBase
		{
			/// <summary>
			/// Collects everything written, so tests can compare the exact response body.
			/// </summary>
			public readonly StringBuilder Written = new StringBuilder();

			public override string ContentType { get; set; }
			public override Encoding ContentEncoding { get; set; }
			/// <summary>
			/// Starts at 200 OK, so a test can tell whether a filter changed the status.
			/// </summary>
			public override int StatusCode { get; set; } = 200;
			public override string StatusDescription { get; set; } = "OK";

			public override void Write(string s)
			{
				Written.Append(s);
			}

			/// <summary>
			/// HttpResponseBase members throw NotImplementedException unless overridden, so End is
			/// a no-op that lets the test keep running.
			/// </summary>
			public override void End()
			{
			}
		}

		/// <summary>
		/// Only Request and Response are overridden; these are the only context members the doubles
		/// supply.
		/// </summary>
		private class TestContext : HttpContextBase
		{
			private readonly HttpRequestBase _request;
			private readonly HttpResponseBase _response;

			public TestContext(HttpRequestBase request, HttpResponseBase response)
			{
				_request = request;
				_response = response;
			}

			public override HttpRequestBase Request => _request;
			public override HttpResponseBase Response => _response;
		}

		/// <summary>
		/// Hydrates the posted body into the action's model, then dehydrates and executes its
		/// ViewResult, as MVC does around an action.
		/// </summary>
		private static TestResponse _postAndRespond(string contentType, string body, out Order model)
		{
			TestResponse response = new TestResponse();
			OrderController controller = new OrderController();
			ControllerContext context = new ControllerContext(new TestContext(new TestRequest(contentType, body), response), new RouteData(), controller);

			// Hydration runs before the action would and stores the read object as the
			// controller's view model.
			new HydrateServiceModelAttribute(typeof(Order)).OnActionExecuting(new ActionExecutingContext(context, Place, new Dictionary<string, object>()));
			model = (Order)controller.ViewData.Model;

			ActionExecutedContext executed = new ActionExecutedContext(context, Place, false, null);
			// The ViewResult shares the controller's ViewData, so the hydrated model is the one
			// written back.
			executed.Result = new ViewResult { ViewData = controller.ViewData };
			new DehydrateServiceModelAttribute().OnActionExecuted(executed);
			// Executes executed.Result after OnActionExecuted, so a result the attribute set there
			// is the one that writes the response.
			executed.Result.ExecuteResult(context);
			return response;
		}

		private static ExceptionContext _throwIn(string contentType, TestResponse response, HandleServiceExceptionAttribute attribute = null)
		{
			// The request body is empty; only its content type selects how the fault is written.
			ControllerContext context = new ControllerContext(new TestContext(new TestRequest(contentType, string.Empty), response), new RouteData(), new OrderController());
			ExceptionContext exceptionContext = new ExceptionContext(context, new InvalidOperationException("Out of stock."));
			(attribute ?? new HandleServiceExceptionAttribute()).OnException(exceptionContext);
			if (exceptionContext.ExceptionHandled)
			{
				exceptionContext.Result.ExecuteResult(context);
			}
			return exceptionContext;
		}

		[Fact]
		public void JsonBodyHydratesModelAndComesBackAsJson()
		{
			Order model;
			// The charset parameter on the request's content type is accepted, while the response
			// type below carries no parameter.
			TestResponse response = _postAndRespond("application/json; charset=utf-8", "{\"Name\":\"Tea\",\"Count\":3}", out model);

			Assert.Equal("Tea", model.Name);
			Assert.Equal(3, model.Count);
			Assert.Equal("application/json", response.ContentType);
			Assert.Equal("{\"Name\":\"Tea\",\"Count\":3}", response.Written.ToString());
		}

		[Fact]
		public void SxonBodyHydratesModelAndComesBackAsSxon()
		{
			string body = new SxonSerializer().Serialize(new Order { Name = "Tea", Count = 3 }).ToString();

			Order model;
			TestResponse response = _postAndRespond("application/sxon", body, out model);

			Assert.Equal("Tea", model.Name);
			Assert.Equal(3, model.Count);
			Assert.Equal("application/sxon", response.ContentType);
			// The response declares utf-8 and parses back into the same values.
			Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?>", response.Written.ToString());
			Order written = (Order)new SxonSerializer().Deserialize(response.Written.ToString(), typeof(Order));
			Assert.Equal("Tea", written.Name);
			Assert.Equal(3, written.Count);
		}

		[Fact]
		public void ExceptionBecomesServiceFaultInRequestFormat()
		{
			TestResponse json = new TestResponse();
			_throwIn("application/json", json);
			TestResponse sxon = new TestResponse();
			_throwIn("application/sxon", sxon);

			foreach (TestResponse response in new[] { json, sxon })
			{
				// Without arguments the attribute answers 400 Bad Request for both formats.
				Assert.Equal(400, response.StatusCode);
				Assert.Equal("Bad Request", response.StatusDescription);
			}
			Assert.Equal("{\"Type\":\"System.InvalidOperationException\",\"Message\":\"Out of stock.\"}", json.Written.ToString());
			XElement fault = XDocument.Parse(sxon.Written.ToString()).Root;
			// In SXON each string field of the fault is an element whose value is held in its s
			// attribute.
			Assert.Equal("System.InvalidOperationException", fault.Element("Type").Attribute("s").Value);
			Assert.Equal("Out of stock.", fault.Element("Message").Attribute("s").Value);
		}

		[Fact]
		public void ExceptionGetsStatusOfItsOwnAttributeOnAnyThread()
		{
			HandleServiceExceptionAttribute notFound = new HandleServiceExceptionAttribute(404, 0, "Not Found");
			TestResponse custom = new TestResponse();
			// The 404 attribute runs on another thread before the default one runs on this thread;
			// each answer keeps its own attribute's status and description.
			Thread thread = new Thread(() => _throwIn("application/json", custom, notFound));
			thread.Start();
			thread.Join();
			TestResponse plain = new TestResponse();
			_throwIn("application/json", plain);

			Assert.Equal(404, custom.StatusCode);
			Assert.Equal("Not Found", custom.StatusDescription);
			Assert.Equal(400, plain.StatusCode);
			Assert.Equal("Bad Request", plain.StatusDescription);
		}

		[Fact]
		public void ExceptionStaysUnhandledForOtherContentType()
		{
			TestResponse response = new TestResponse();
			// text/html is neither format, so the exception is left for other handlers and the
			// response is untouched.
			ExceptionContext context = _throwIn("text/html", response);

			Assert.False(context.ExceptionHandled);
			Assert.Equal(200, response.StatusCode);
			Assert.Equal(string.Empty, response.Written.ToString());
		}
	}
}
