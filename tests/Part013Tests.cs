using System.IO;
using System.Linq;
using Xunit;
using ZalvaTia.DataProcess.Configs;
using ZalvaTia.DataProcess.Controls;

namespace Lorvatra.Tests
{
    // The view models and windows of 013 derive from WPF types, which do not load under Mono:
    // these tests go through the items the field and affected-field grids edit.
    public class Part013Tests
    {
        const string Domains = "{\"road\":{\"highway\":null},\"water\":null}";

        static FieldConfigCollection Fields()
        {
            return new FieldConfigCollection { new FieldConfig { Name = "kind", Caption = "kind" }, new FieldConfig { Name = "note", Caption = "note" } };
        }

        [Fact]
        public void FieldRowsEditTheFieldConfigsThatTheLayerConfigSaves()
        {
            var saved = new PointConfig { FieldConfigs = Fields() };
            var items = new FieldConfigItemCollection(saved.FieldConfigs);
            var kind = items[0];
            kind.Text = "类型";
            kind.AnalysisName = "KIND";
            kind.DomainStr = Domains;
            items.IsAnalysable = true;
            Assert.Equal(string.Empty, kind["DomainStr"]);

            var file = Path.Combine(TestPackage.NewFolder(), "layer.config");
            saved.SaveAs(file);
            var opened = new PointConfig { FieldConfigs = Fields() };
            opened.Open(file);

            Assert.True(opened.FieldConfigs.IsAnalysable);
            var reopened = new FieldConfigItem(opened.FieldConfigs[0]);
            Assert.Equal(("类型", "KIND", Domains), (reopened.Text, reopened.AnalysisName, reopened.DomainStr));
            Assert.Equal(string.Empty, reopened["DomainStr"]);
            Assert.Equal("highway", reopened.FieldDomainItems[0].Children.Single().Name);
            Assert.Same(opened.FieldConfigs[0].FieldDomains[0], reopened.FieldDomainItems[0].Children[0].FieldDomain.Parent);
        }

        [Fact]
        public void FieldRowsReportABlankCaptionAndDomainTextThatGivesNoDomains()
        {
            var item = new FieldConfigItem(new FieldConfig { Name = "kind", Caption = "kind" });
            item.Text = "  ";
            Assert.Equal("别名不能为空", item["Text"]);

            item.DomainStr = "{road";
            Assert.Equal("错误的字符串", item["DomainStr"]);
            Assert.Empty(item.FieldDomainItems);

            var number = new FieldConfig { Name = "lanes", FieldType = typeof(int) };
            Assert.Equal(new[] { "2" }, FieldDomainCollectionItem.DomainsFromString(number.FieldType, "{\"2\":null,\"a\":null,\"3\":{\"b\":null}}").Select(x => x.Name));
            Assert.Equal("错误的字符串", new FieldConfigItem(number) { DomainStr = "{\"a\":null}" }["DomainStr"]);
        }

        [Fact]
        public void AffectedFieldRowsEditTheAffectFildNotTheSourceField()
        {
            var fields = Fields();
            var note = fields[1];
            note.FieldDomains.Add(new FieldDomain { Name = "lake" });
            var water = new FieldDomain { Name = "water" };
            var affectFild = new AffectFild { FieldName = "note", FieldDomains = { (FieldDomain)note.FieldDomains[0].Clone() } };
            water.AffectFilds.Add(affectFild);

            var item = new AffectFieldItem(note, affectFild) { Caption = "水系需注明" };
            item.DomainStr = "{\"lake\":null,\"river\":null}";
            Assert.Equal(("note", "水系需注明"), (item.FieldName, affectFild.Error));
            Assert.Equal(new[] { "lake", "river" }, affectFild.FieldDomains.Select(x => x.Name));
            Assert.Equal(new[] { "lake" }, note.FieldDomains.Select(x => x.Name));

            var back = FieldDomainCollectionItem.DomainsFromString(typeof(string), FieldDomainCollectionItem.DomainsToString(new[] { water })).Single().AffectFilds.Single();
            Assert.Equal(("note", "水系需注明", "lake,river"), (back.FieldName, back.Error, string.Join(",", back.FieldDomains.Select(x => x.Name))));
        }
    }
}
