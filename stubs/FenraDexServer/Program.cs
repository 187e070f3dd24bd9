// Stand-in for the FenraDex server: see StandInServer.
FenraDex.StandIn.StandInServer.Create(args).Run();
