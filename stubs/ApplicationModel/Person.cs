// Stand-in application model: a person, the entity most views and mini-views show.
using System;
using System.Collections.Generic;
using System.Linq;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Model.Attribute;
using CALRIBEX.ASF.Model.Communication.Email;
using CALRIBEX.ASF.Model.FileStore;
using CALRIBEX.ASF.Model.GIS;
using CALRIBEX.ASF.Serialization.QR;

namespace ApplicationModel
{
    [AttachedMedia("Default")]
    [AttachedVideo("Interview", nameof(InterviewVideo))]
    [AttachedDocument(1, "Card", "card.txt", nameof(RenderCard))]
    public class Person : Entity, IFamilyTreeItem, ISummaryProvider, IMailable, IAttachmentStore, IQRGenerator, IGISCoordinateProvider, IValidatable
    {

        [DefaultOutput]
        public string Name { get; set; }

        [DefaultOutput]
        public DateTime BirthDate { get; set; }

        public string Email { get; set; }
        public string InterviewVideo { get; set; }

        [ModelMethodBinaryResponse(FileName = "photo.png")]
        public byte[] Photo { get; set; }
        public Coordinate Location { get; set; }
        public Person Mother { get; set; }
        public Person Father { get; set; }
        public List<Person> Friends { get; set; } = new List<Person>();

        [Relation(ContextType = "MiniViewContent")]
        public List<string> Nicknames { get; set; } = new List<string>();

        /// <summary>What this person thinks of others.</summary>
        public Dictionary<Person, string> Opinions { get; set; } = new Dictionary<Person, string>();

        public IEnumerable<IFamilyTreeItem> GetParents() => new[] { Mother, Father }.Where(p => p != null).ToList();

        public string GetSummary() => $"{Name}, born {BirthDate:yyyy-MM-dd}" + string.Concat(Opinions.Select(o => $"; finds {o.Key} {o.Value}"));

        public void WriteSummary(System.Web.UI.HtmlTextWriter writer) => writer.WriteEncodedText(GetSummary());

        public IEnumerable<EmailAddress> GetEmailAddresses() => string.IsNullOrEmpty(Email) ? new EmailAddress[0] : new[] { new EmailAddress { Address = Email } };

        /// <summary>The code is the person's identifier.</summary>
        public void WriteQR(IQRWriter writer) => writer.Write(ID.ToString());

        public IEnumerable<ValidationIssue> Validate()
        {
            if (string.IsNullOrWhiteSpace(Name)) yield return new ValidationIssue { PropertyName = nameof(Name), Reason = "A person has a name." };
        }

        public byte[] RenderCard() => System.Text.Encoding.UTF8.GetBytes(GetSummary());

        [ModelMethod(Message = "Birthday noted.")]
        public void CelebrateBirthday(int years)
        {
            BirthDate = BirthDate.AddYears(-years);
            EntityHelper.Save(this);
        }

        [ModelMethod(Message = "Names listed.")]
        [ModelMethodBinaryResponse(FileName = "names.txt")]
        public static byte[] ListNames(IQueryable<Person> people) => System.Text.Encoding.UTF8.GetBytes(string.Join("\n", people.Select(p => p.Name)));

        [ModelMethod(Message = "Person added.")]
        public static Uri AddPerson(string name)
        {
            var person = new Person { Name = name };
            EntityHelper.Save(person);
            return new Uri("Person." + person.ID, UriKind.Relative);
        }

        public override string ToString() => Name;
    }
}
