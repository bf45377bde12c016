// Does the client shell's part. UserInformationWindow stands in for the client's calendar window.
using System;
using System.Linq;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Calendar.Editor;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Framework.Calendar.CommonAction;
using PELDEBEX.Client.Framework.Calendar.Editor.Attributes;
using PELDEBEX.Client.Framework.Calendar.Editor.EventArgs;
using PELDEBEX.Client.Framework.Calendar.Main.EventArgs;
using PELDEBEX.Client.Framework.Default.EventArgs;
using PELDEBEX.Client.Global;
using PELDEBEX.ServerCluster.Calendar;

// Tests expect the editor to fall back to this id when a compose leaves UserId as Guid.Empty.
Global.LoginUserId = new Guid("11111111-1111-1111-1111-111111111111");
ModuleInfoCollection.InstanceOf().Register(new CalendarEditor());
// Registered under the user-information module name, so the editor's calls to that name print
// here.
ModuleInfoCollection.InstanceOf().Register(new UserInformationWindow());
// Parses args[i], or gives Guid.Empty when fewer arguments were passed; text that is not a Guid
// makes Guid.Parse throw FormatException.
Guid Id(int i) => args.Length > i ? Guid.Parse(args[i]) : Guid.Empty;
string action = CalendarActions.CalendarViewAppointment;
EventArgs e;
if (args[0] == "view")
{
    CalendarItem item = new CalendarItem { Id = Guid.NewGuid(), Subject = args[1] };
    ServerProvider.Server.CalendarDB.Save(item, "MIME-Version: 1.0\r\n\r\n" + args[1]);
    // 'view Lunch' sends only the Id, so the item has to be read back from the server; 'view Lunch
    // a.mht' also hands in the item and a.mht as its file.
    e = new ViewAppointmentArgs { Id = item.Id, Calendar = args.Length > 2 ? item : null, MhtFile = args.ElementAtOrDefault(2) };
}
else
{
    // Typed as the shared args so UserId can be set on every branch; an unknown verb gets the
    // plain compose action but still with shared args.
    ComposeNewSharedAppointmentArgs compose;
    (action, compose) = args[0] switch
    {
        "shared" => (CalendarActions.CalendarComposeNewSharedAppointment, new ComposeNewSharedAppointmentArgs()),
        "opp" => (CalendarActions.CalendarComposeNewOppAppointment, new ComposeNewOpportunityAppointmentArgs { OpportunityId = Id(3) }),
        "note" => (CalendarActions.CalendarComposeNewNoteAppointment, new ComposeNewNoteAppointmentArgs { NoteId = Id(3) }),
        "task" => (CalendarActions.CalendarComposeNewTaskAppointment, new ComposeNewTaskAppointmentArgs { TaskId = Id(3) }),
        "phone" => (CalendarActions.CalendarComposeNewPhoneAppointment, new ComposeNewPhoneAppointmentArgs { PhoneId = Id(3) }),
        _ => (CalendarActions.CalendarComposeNewAppointment, new ComposeNewSharedAppointmentArgs())
    };
    compose.Title = args[1];
    compose.UserId = Id(2);
    // Entity ids start at index 4 for every verb, so shared and plain composes need a filler
    // argument at index 3 before any entity.
    compose.Entities = args.Skip(4).Select(Guid.Parse).ToList();
    e = compose;
}
// The sender is null; a module name with no registration makes the indexer throw
// KeyNotFoundException.
ModuleInfoCollection.InstanceOf()["Calendar.Editor.Modules.CalendarEditor"].PrimaryModule.PerformAction(action, null, e);
Console.WriteLine($"IsViewingSharedCalendar {Global.IsViewingSharedCalendar}");

[Module(GlobalModuleNames.UserInformation)]
sealed class UserInformationWindow : IModule
{
    public EventArgs PerformAction(string action, object sender, EventArgs e)
    {
        // One case per args type the editor sends out; any other type prints only the action name.
        Console.WriteLine(action + " " + e switch
        {
            ParameterEventArgs<Guid> user => user.Parameter,
            NewAppointmentEventArgs n => $"{n.Title} [{string.Join(" ", n.Entities)}] opp {n.OpportunityId} note {n.NoteId} task {n.TaskId} phone {n.PhoneId}",
            OpenItemEventArgs open => open.Calendar.Subject + " " + open.File,
            _ => ""
        });
        return null;
    }
}
