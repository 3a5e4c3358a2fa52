using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Etable.Tests
{
    [Collection("Table.setup")]
    public class CardTests : IDisposable
    {
        readonly string paperName = PrintSetup.PaperName, cardStyle = PrintSetup.CardStyle;
        readonly List<ColumnProp> columnProps = DgvGJ.columnProps;

        public CardTests()
        {
            ToolsTests.HostSetup();
        }

        public void Dispose()
        {
            PrintSetup.PaperName = paperName;
            PrintSetup.CardStyle = cardStyle;
            DgvGJ.columnProps = columnProps;
            Table.setup = new TableSetup();
            Print_Base.dgv1 = null;
        }

        [Fact]
        public void CardRemarkIsTheMemberNameAboveWithoutItsMergeMark()
        {
            DgvGJ g = ToolsTests.Grid("dgvGJ1", new object[] { "KL1框架梁_合", null, null, null, null }, new object[] { "上部筋", "C25", "10100", "4", ToolsTests.Bar("3000") });
            g["Buzzhu", 1].Value = "1";
            Print_Base.dgv1 = g;
            PrintSetup.PaperName = "质检卡片";
            PrintSetup.CardStyle = "蓝色太空工程表";
            Table.setup.SeparateStatistics = true;

            new Print_GJCard().ExtractData();

            Assert.Equal("KL1框架梁", g[Form_zh.zh["名称"], 1].Tag);
        }
    }
}
