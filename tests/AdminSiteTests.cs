/*
 * Drives the admin site as signed-in admins and checks the client search, the group filter, cancel
 * rights and the search buttons through the rendered HTML, and through the database for
 * cancelling.
 */
using Xunit;

public class AdminSiteTests
{
    [Fact]
    public void EmptyClientBoxListsEveryClientOfTheChosenGroup()
    {
        var site = new Site(Site.Admin, "A001");
        // The blank group option comes first and is selected, so with no client id the requests of
        // every group are listed.
        Assert.Matches("(?s)<option selected=\"selected\" value=\"\"></option>\\s*<option value=\"G1\">.*\"G9\">", site.Html);
        Assert.Equal(new[] { "TI4002", "TI4001", "TI3001", "TI2002", "TI2001" }, site.FormNos);
        site.Post("btnSubmit", "Submit", "ClientIdSearchUC$ddlGroupId", "G2");
        Assert.Equal(new[] { "TI4002", "TI4001", "TI3001" }, site.FormNos);
    }

    [Fact]
    public void ClientIdShowsThatClientAndSelectsItsGroup()
    {
        var site = new Site(Site.Admin, "A001");
        site.Post("btnSubmit", "Submit", "ClientIdSearchUC$txtClientId", "M001");
        Assert.Equal(new[] { "TI2002", "TI2001" }, site.FormNos);
        Assert.Contains("selected=\"selected\" value=\"G1\"", site.Html);
    }

    [Theory]
    [InlineData("X999", "")]
    [InlineData("M001", "G2")]
    public void UnknownClientOrOneOutsideTheGroupIsInvalid(string clientId, string groupId)
    {
        var site = new Site(Site.Admin, "A001");
        // Either a client id that no user has, or one whose group differs from the chosen group,
        // must give the message and an empty grid.
        site.Post("btnSubmit", "Submit", "ClientIdSearchUC$txtClientId", clientId, "ClientIdSearchUC$ddlGroupId", groupId);
        Assert.Contains("<span id=\"lblMessage\">Invalid Client Id</span>", site.Html);
        Assert.Empty(site.FormNos);
    }

    [Fact]
    public void CancelButtonFollowsTheAclRightAndTheInactiveFlag()
    {
        Assert.DoesNotContain("disabled", new Site(Site.Admin, "A001").Tag("btnCancelOrders"));
        Assert.Contains("disabled", new Site(Site.Admin, "A002").Tag("btnCancelOrders"));
        Assert.Contains("disabled", new Site(Site.Admin, "I001").Tag("btnCancelOrders"));
    }

    [Fact]
    public void CancelRecordsTheAdminsUniqueId()
    {
        // Status 2 makes TI3001 cancellable. ctl02 is the grid's first data row, and UpdatedBy
        // must hold the admin's UserUniqueId, U-A001.
        Site.Sql("UPDATE transferin SET Status = 2 WHERE FormNo = 'TI3001'");
        var site = new Site(Site.Admin, "A001");
        site.Post("btnSubmit", "Submit", "ClientIdSearchUC$txtClientId", "C001");
        site.Post("btnCancelOrders", "Cancel Orders", "grdTIBook$ctl02$chk", "on");
        Assert.Equal("5|U-A001", Site.Sql("SELECT Status || '|' || UpdatedBy FROM transferin WHERE FormNo = 'TI3001'"));
    }

    [Fact]
    public void AdvanceSearchFocusesTheClientBoxAndClearEmptiesIt()
    {
        var site = new Site(Site.Admin, "A001");
        site.Post("btnBack", "Advance Search");
        // WebForm_AutoFocus is what Control.Focus renders, which ClientIdSearch.TextFocus calls
        // when given "Y".
        Assert.Contains("WebForm_AutoFocus('ClientIdSearchUC_txtClientId')", site.Html);
        site.Post("btnClear", "Clear", "ClientIdSearchUC$txtClientId", "M001", "ClientIdSearchUC$ddlGroupId", "G1");
        Assert.DoesNotContain("M001", site.Tag("ClientIdSearchUC_txtClientId"));
        Assert.DoesNotContain("selected=\"selected\" value=\"G1\"", site.Html);
    }
}
