MailFunction.MemberList.Create(args.Length > 0 ? args[0] : "http://localhost:7071").Run();
