// Does the part of the page that hosts the Silverlight plug-in: hands the app to the stand-in
// plug-in, which plays it from standard input.
Stubs.PluginHost.Run(new SilverlightApplication5.App(), System.Console.In);
