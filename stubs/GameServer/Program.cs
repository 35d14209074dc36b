// Stands in for the game's server: takes the die reports that the game posts to
// dicecallbackUpdatelink.php through the HTTP proxy setting, keeps the last state posted for
// each e-mail, prints a line when that state changes and answers 200.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Web;

HttpListener listener = new HttpListener();
listener.Prefixes.Add("http://*:" + args[0] + "/");
listener.Start();
Dictionary<string, string> states = new Dictionary<string, string>();
while (true)
{
    HttpListenerContext context = listener.GetContext();
    if (context.Request.Url.AbsolutePath.EndsWith("/dicecallbackUpdatelink.php"))
    {
        var fields = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
        string email = fields["myPost"] ?? "", state = fields["callbackPost"];
        if (!states.TryGetValue(email, out string last) || last != state)
        {
            states[email] = state;
            Console.WriteLine(email + " " + state);
        }
    }
    context.Response.Close();
}
