using System;
using System.Collections.Generic;
using System.IO;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Framework.Calendar.CommonAction;
using PELDEBEX.Client.Framework.Calendar.Editor.Attributes;
using PELDEBEX.Client.Framework.Calendar.Editor.EventArgs;
using PELDEBEX.Client.Framework.Calendar.Main.EventArgs;
using PELDEBEX.Client.Framework.Default.EventArgs;
using PELDEBEX.Client.Global;
using PELDEBEX.ServerCluster.Calendar;
using Xunit;

namespace PELDEBEX.Client.Calendar.Editor.Tests
{
    [Module(GlobalModuleNames.UserInformation)]
    public sealed class RecordingModule : IModule
    {
        public readonly List<string> Actions = new();
        public readonly List<EventArgs> Args = new();

        public EventArgs PerformAction(string action, object sender, EventArgs e)
        {
            Actions.Add(action);
            Args.Add(e);
            return null;
        }
    }

    public class CalendarEditorTests
    {
        private readonly Guid _loginUserId = Guid.NewGuid();
        private RecordingModule _userInformation;

        public CalendarEditorTests()
        {
            Global.Global.LoginUserId = _loginUserId;
            ModuleInfoCollection.InstanceOf().Register(new CalendarEditor());
        }

        private void Perform(string action, EventArgs e)
        {
            ModuleInfoCollection.InstanceOf().Register(_userInformation = new RecordingModule());
            ModuleInfoCollection.InstanceOf()["Calendar.Editor.Modules.CalendarEditor"].PrimaryModule.PerformAction(action, this, e);
        }

        private NewAppointmentEventArgs Compose(string action, ComposeNewAppointmentArgs args, Guid userId)
        {
            Perform(action, args);
            Assert.Equal(new[] { GlobalActionNames.UserInformationSetUserID, GlobalActionNames.UserInformationOpenModule, CalendarMainActions.CalendarShowEditor }, _userInformation.Actions);
            Assert.Equal(userId, ((ParameterEventArgs<Guid>)_userInformation.Args[0]).Parameter);
            return (NewAppointmentEventArgs)_userInformation.Args[2];
        }

        [Fact]
        public void ComposeNewAppointmentOpensTheEditorForTheLoggedInUser()
        {
            List<Guid> entities = new List<Guid> { Guid.NewGuid() };
            Global.Global.IsViewingSharedCalendar = true;
            NewAppointmentEventArgs e = Compose(CalendarActions.CalendarComposeNewAppointment, new ComposeNewAppointmentArgs { Entities = entities, Title = "Review" }, _loginUserId);
            Assert.Equal("Review", e.Title);
            Assert.Same(entities, e.Entities);
            Assert.False(Global.Global.IsViewingSharedCalendar);
        }

        [Fact]
        public void ComposeNewSharedAppointmentOpensTheEditorForTheGivenUser()
        {
            Guid userId = Guid.NewGuid();
            Compose(CalendarActions.CalendarComposeNewSharedAppointment, new ComposeNewSharedAppointmentArgs { UserId = userId }, userId);
            Assert.True(Global.Global.IsViewingSharedCalendar);
        }

        [Fact]
        public void LinkedAppointmentsCarryTheirOwnIdAndFallBackToTheLoggedInUser()
        {
            Guid id = Guid.NewGuid();
            Guid userId = Guid.NewGuid();
            Assert.Equal(id, Compose(CalendarActions.CalendarComposeNewOppAppointment, new ComposeNewOpportunityAppointmentArgs { OpportunityId = id }, _loginUserId).OpportunityId);
            Assert.Equal(id, Compose(CalendarActions.CalendarComposeNewNoteAppointment, new ComposeNewNoteAppointmentArgs { NoteId = id, UserId = userId }, userId).NoteId);
            Assert.Equal(id, Compose(CalendarActions.CalendarComposeNewTaskAppointment, new ComposeNewTaskAppointmentArgs { TaskId = id }, _loginUserId).TaskId);
            Assert.Equal(id, Compose(CalendarActions.CalendarComposeNewPhoneAppointment, new ComposeNewPhoneAppointmentArgs { PhoneId = id, UserId = userId }, userId).PhoneId);
        }

        [Fact]
        public void ViewAppointmentOpensTheItemReadFromTheServerOrTheOneHandedIn()
        {
            CalendarItem item = new CalendarItem { Id = Guid.NewGuid(), Subject = "Stored" };
            ServerProvider.Server.CalendarDB.Save(item, "MIME-Version: 1.0");
            Perform(CalendarActions.CalendarViewAppointment, new ViewAppointmentArgs { Id = item.Id });
            OpenItemEventArgs read = (OpenItemEventArgs)_userInformation.Args[0];
            Assert.Equal(CalendarMainActions.CalendarOpenItem, _userInformation.Actions[0]);
            Assert.Equal("Stored", read.Calendar.Subject);
            Assert.Equal("MIME-Version: 1.0", File.ReadAllText(read.File));

            Perform(CalendarActions.CalendarViewAppointment, new ViewAppointmentArgs { Calendar = item, MhtFile = "handed.mht" });
            Assert.Equal("handed.mht", ((OpenItemEventArgs)_userInformation.Args[0]).File);
        }
    }
}
