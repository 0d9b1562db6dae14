// Stand-in for the CALRIBEX.ASF framework's AJAX service hosting (WCF hosting does not run under
// Mono): "POST {path}/{Operation}" with a JSON object of the parameters, the reply as {"d": …};
// "GET {path}/jsdebug" answers the client proxy script.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Dispatcher;
using System.Text;
using System.Web;
using System.Xml;
using System.Xml.Linq;

namespace CALRIBEX.ASF.Module
{
    internal class AjaxServiceHandler<T> : IHttpHandler
    {
        public bool IsReusable => true;

        private static IEnumerable<Type> KnownTypes(MemberInfo member)
        {
            foreach (var attribute in member.GetCustomAttributes<ServiceKnownTypeAttribute>())
            {
                if (attribute.Type != null)
                {
                    yield return attribute.Type;
                    continue;
                }
                var provider = (attribute.DeclaringType ?? typeof(T)).GetMethod(attribute.MethodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
                foreach (var type in (IEnumerable<Type>)provider.Invoke(null, new object[] { member }))
                {
                    yield return type;
                }
            }
        }

        /// <summary>The pointer the call is about: a "path" argument, or the Pointer of a request object.</summary>
        private static ContentPointer FindPointer(MethodInfo method, object[] arguments)
        {
            var parameters = method.GetParameters();
            for (int i = 0; i < parameters.Length; i++)
            {
                if (arguments[i] is string path && parameters[i].Name == "path") return ContentPointer.Parse(path);
                var property = arguments[i]?.GetType().GetProperty("Pointer", typeof(ContentPointer));
                if (property != null) return (ContentPointer)property.GetValue(arguments[i]);
            }
            return null;
        }

        /// <summary>
        /// The client proxy: an object named as the contract, with a function per operation that takes
        /// its parameters, then a success and a failure callback, posts them and hands "d" on.
        /// </summary>
        private static string Proxy(string path)
        {
            var name = typeof(T).Name;
            var script = new StringBuilder();
            script.AppendLine("var " + name + " = {");
            script.AppendLine("    _path: " + HttpUtility.JavaScriptStringEncode(path, true) + ",");
            script.AppendLine(@"    _invoke: function (operation, parameters, onSuccess, onFailure) {
        var request = new XMLHttpRequest();
        request.open('POST', " + name + @"._path + '/' + operation, true);
        request.setRequestHeader('Content-Type', 'application/json; charset=utf-8');
        request.onreadystatechange = function () {
            if (request.readyState !== 4) return;
            var reply = request.responseText ? JSON.parse(request.responseText) : {};
            if (request.status === 200) { if (onSuccess) onSuccess(reply.d); }
            else if (onFailure) onFailure(reply);
        };
        request.send(JSON.stringify(parameters));
    },");
            foreach (var method in typeof(T).GetMethods().Where(m => m.IsDefined(typeof(OperationContractAttribute), true)))
            {
                var parameters = method.GetParameters().Select(p => p.Name).ToList();
                script.AppendLine("    " + method.Name + ": function (" + string.Join(", ", parameters.Concat(new[] { "onSuccess", "onFailure" })) + ") {");
                script.AppendLine("        " + name + "._invoke('" + method.Name + "', { " + string.Join(", ", parameters.Select(p => p + ": " + p)) + " }, onSuccess, onFailure);");
                script.AppendLine("    },");
            }
            script.AppendLine("};");
            return script.ToString();
        }

        public void ProcessRequest(HttpContext context)
        {
            var operation = context.Request.Path.Substring(context.Request.Path.LastIndexOf('/') + 1);
            if (operation == "jsdebug" && context.Request.HttpMethod == "GET")
            {
                context.Response.ContentType = "text/javascript";
                context.Response.Write(Proxy(context.Request.Path.Substring(0, context.Request.Path.LastIndexOf('/'))));
                return;
            }
            var method = typeof(T).GetMethods().FirstOrDefault(m => m.Name == operation && m.IsDefined(typeof(OperationContractAttribute), true));
            if (method == null)
            {
                context.Response.StatusCode = 404;
                return;
            }
            if (context.Request.HttpMethod != "POST")
            {
                context.Response.StatusCode = 405;
                return;
            }
            var knownTypes = KnownTypes(method).Concat(KnownTypes(typeof(T))).ToList();
            try
            {
                if (typeof(T).IsDefined(typeof(CALRIBEX.ASF.Security.Behavior.Attribute.PermissionContextAttribute), true)
                    && CALRIBEX.ASF.Security.AuthenticationManager.CurrentAccount == null)
                {
                    throw new CALRIBEX.ASF.Security.NotAuthorizedException("Sign in first.");
                }
                XElement body = null;
                if (context.Request.InputStream.Length > 0)
                {
                    using (var reader = JsonReaderWriterFactory.CreateJsonReader(context.Request.InputStream, XmlDictionaryReaderQuotas.Max))
                    {
                        body = XElement.Load(reader);
                    }
                }
                var arguments = method.GetParameters().Select(p =>
                {
                    var element = body?.Elements().FirstOrDefault(e => e.Name.LocalName == p.Name || (string)e.Attribute("item") == p.Name);
                    if (element == null || (string)element.Attribute("type") == "null") return p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null;
                    foreach (var empty in element.DescendantsAndSelf().Where(e => (string)e.Attribute("type") == "null").ToList())
                    {
                        empty.RemoveNodes();
                    }
                    var json = new MemoryStream();
                    using (var writer = JsonReaderWriterFactory.CreateJsonWriter(json, Encoding.UTF8, false))
                    {
                        new XElement("root", element.Attributes().Where(a => a.Name != "item"), element.Nodes()).WriteTo(writer);
                    }
                    json.Position = 0;
                    return new DataContractJsonSerializer(p.ParameterType, knownTypes).ReadObject(json);
                }).ToArray();

                if (CALRIBEX.ASF.Security.PermissionContext.Current is CALRIBEX.ASF.Security.PermissionContext permissions)
                {
                    permissions.Pointer = FindPointer(method, arguments);
                }

                object result;
                try
                {
                    result = method.Invoke(Activator.CreateInstance(typeof(T)), arguments);
                }
                catch (TargetInvocationException ex)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                    throw;
                }

                context.Response.ContentType = "application/json; charset=utf-8";
                var output = new MemoryStream();
                var writer = new StreamWriter(output, new UTF8Encoding(false));
                writer.Write("{\"d\":");
                writer.Flush();
                if (method.ReturnType == typeof(void) || result == null)
                {
                    writer.Write("null");
                }
                else
                {
                    new DataContractJsonSerializer(method.ReturnType, knownTypes).WriteObject(output, result);
                }
                writer.Write("}");
                writer.Flush();
                context.Response.BinaryWrite(output.ToArray());
            }
            catch (Exception error)
            {
                foreach (var handler in typeof(T).GetCustomAttributes(true).OfType<IErrorHandler>())
                {
                    handler.HandleError(error);
                }
                context.Response.StatusCode = error is CALRIBEX.ASF.Security.NotAuthorizedException ? 403
                    : error is CALRIBEX.ASF.Security.SecurityException ? 401
                    : error is CALRIBEX.ASF.Model.ObjectNotFoundException ? 404 : 500;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.Write("{\"Message\":" + HttpUtility.JavaScriptStringEncode(error.Message, true) + "}");
            }
        }
    }
}

namespace CALRIBEX.ASF.Security.Behavior.Attribute
{
    /// <summary>On a service: each call runs for the signed-in account; an anonymous call is refused.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PermissionContextAttribute : System.Attribute
    {
    }
}
