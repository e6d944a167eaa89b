using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using EvbeBex.ModelClasses;
using Gartarel.Configuration;
using Gartarel.Network;
using Xunit;

namespace Gartarel.Tests
{
    public class LanMessageTests
    {
        [Fact]
        public void TheModelsContentSentAsPayloadReadsBackEqual()
        {
            // A fresh ApplicationSession is set on the Controller before Model.Instance is used.
            Controller.ApplicationSession = new ApplicationSession();
            Model model = Model.Instance;
            // Every user in the content returned by CreateLocalUser becomes the acting user in
            // turn. With the single user created here, that user is the one left acting.
            foreach (User user in model.CreateLocalUser("lan", "secret", "Lan", "lan@example.org", "", "", true, true, "", Color.Red).users.Values)
                model.ActingUser = model.GetUserForId(user.ItemId);
            string userId = model.ActingUser.ItemId;
            model.CreateLocalAppointmentCategory("Visit", Color.Green, new Bitmap(16, 16), 0, 0);
            model.CreateLocalCustomContactField(new CustomContactField(InfoItem.CreateId(), "Size", typeof(decimal), 0, "", 1, 2));
            // A recurring appointment of type SomeWeekdays on Monday, with the acting user's id in
            // its user array.
            model.CreateLocalAppointment(InfoItem.CreateId(), new DateTime(2024, 3, 4, 9, 0, 0), new DateTime(2024, 3, 4, 10, 0, 0), false, "Meeting", "", "", "Room 2",
                Appointment.BusyStatus.Busy, false, DateTime.MinValue, false, true, new DateTime(2024, 3, 4), new DateTime(2024, 4, 4), true, false, false,
                0, 1, IntervallType.SomeWeekdays, new[] { DayOfWeek.Monday }, new[] { userId }, new string[0], false, false);
            Dictionary<string, object> customValues = new Dictionary<string, object>();
            // The key "size" holds a decimal, matching the decimal custom field named "Size".
            customValues["size"] = 3.5m;
            model.CreateLocalContact(new Contact(InfoItem.CreateId()), "", "", "", "", "", "", "Bremen", "", "", "", "", "", "", "", "Anna", "Berg", "", false, "",
                "", "anna@example.org", "", "", "", "", "", "", 1, new DateTime(1980, 5, 17), "", customValues);
            model.CreateLocalTodo(InfoItem.CreateId(), false, new DateTime(2024, 3, 5), false, DateTime.MinValue, 1, "", "Shop", false, "Buy milk", "", new[] { userId }, false, false);
            // The content described by the model's own content info is what is sent.
            ModelContent sent = model.GetContentForContentInfo(model.GetModelContentInfo());

            NetMessage message = new NetMessage(NetMessage.MessageType.ClientStartedPostDifferences);
            message.PayLoadObject = sent;
            ModelContent read = (ModelContent)message.PayLoadObject;

            // Both hashes are built with the same flag and acting user, so any difference comes
            // only from the content itself.
            read.users.BuildContentHash(true, model.ActingUser);
            sent.users.BuildContentHash(true, model.ActingUser);
            Assert.Equal(sent.users.ContentHash, read.users.ContentHash);
            Category category = read.customAppointmentCategories.Values.Cast<Category>().Single();
            // The image is compared by its size, 16 by 16. The name and colour are compared
            // directly.
            Assert.Equal(new object[] { "Visit", Color.Green, new Size(16, 16) }, new object[] { category.Name, category.Color, category.Image.Size });
            // The field's value type must come back as decimal, not just its name.
            Assert.Equal(typeof(decimal), read.customContactFields.Values.Cast<CustomContactField>().Single().Type);
        }
    }
}
