/*
 * Drives the client site as users of different categories and checks listing, paging, filters,
 * view links, cancelling, Excel export and headers through the rendered HTML and the database. The
 * results depend on the seeded requests, and Site.cs turns off parallel runs so that tests
 * changing rows do not overlap.
 */
using Xunit;

public class ClientSiteTests
{
    [Fact]
    public void BrokerSeesTodaysOwnRequestsNewestFirstOnePageAtATime()
    {
        var site = new Site(Site.Client, "B001");
        // Five rows form one page, newest first; TI1002 and TI1001 fall on page 2.
        Assert.Equal(new[] { "TI1007", "TI1006", "TI1005", "TI1004", "TI1003" }, site.FormNos);
        // The filter panel starts hidden, while B001 still gets the Back and Cancel buttons and
        // the Excel image.
        Assert.Contains("display:none", site.Tag("divFilter"));
        Assert.NotEmpty(site.Tag("btnBack"));
        Assert.NotEmpty(site.Tag("btnCancelOrders"));
        Assert.NotEmpty(site.Tag("imgExcel"));
    }

    [Fact]
    public void ExportAndCancelFollowTheCategory()
    {
        var client = new Site(Site.Client, "C001");
        Assert.Equal(new[] { "TI3001" }, client.FormNos);
        // C001 gets neither the cancel button nor the Excel image, while M001 gets both.
        Assert.Empty(client.Tag("btnCancelOrders"));
        Assert.Empty(client.Tag("imgExcel"));
        var merchantBroker = new Site(Site.Client, "M001");
        Assert.NotEmpty(merchantBroker.Tag("btnCancelOrders"));
        Assert.NotEmpty(merchantBroker.Tag("imgExcel"));
    }

    [Fact]
    public void SubmitFiltersByStatusAndBothEndsOfTheDates()
    {
        var site = new Site(Site.Client, "B001");
        site.Post("btnBack", "Advance Search");
        // The status list runs from All (0) to Cancelled (5), the same value as
        // MFManager.STATUS_CANCELLED.
        Assert.Matches("(?s)value=\"0\">All</option>\\s*<option value=\"1\">Entered</option>.*value=\"5\">Cancelled</option>\\s*</select>", site.Html);
        // Status 3 with only a from-date keeps TI1004 and TI0902, since the open end falls back to
        // each row's RequestDate.
        site.Post("btnSubmit", "Submit", "ddlOrderStatus", "3", "txtFromDate", "01/01/2000");
        Assert.Equal(new[] { "TI1004", "TI0902" }, site.FormNos);
        site.Post("btnBack", "Advance Search");
        // The window from 20 to 10 days ago must hold exactly TI0901 and TI0902, which shows both
        // bounds are applied.
        site.Post("btnSubmit", "Submit", "ddlOrderStatus", "0",
            "txtFromDate", DateTime.Today.AddDays(-20).ToString("dd/MM/yyyy"), "txtToDate", DateTime.Today.AddDays(-10).ToString("dd/MM/yyyy"));
        Assert.Equal(new[] { "TI0901", "TI0902" }, site.FormNos);
        // A two-day window far in the past matches nothing.
        site.Post("btnSubmit", "Submit", "txtFromDate", "01/01/2000", "txtToDate", "02/01/2000");
        Assert.Empty(site.FormNos);
    }

    [Fact]
    public void PageTwoShowsTheRowsAfterTheFirstPage()
    {
        var site = new Site(Site.Client, "B001");
        // Page$2 as the grid's event argument requests the second page.
        site.Post("__EVENTTARGET", "grdTIBook", "__EVENTARGUMENT", "Page$2");
        Assert.Equal(new[] { "TI1002", "TI1001" }, site.FormNos);
    }

    [Fact]
    public void ViewRedirectsWithTheFormNumberExceptForCancelledRows()
    {
        var site = new Site(Site.Client, "B001");
        // Cancelled TI1005 shows its form number without a link.
        Assert.DoesNotContain("href", site.Row("TI1005"));
        // ctl03 is the second data row, TI1006. Because Site does not follow redirects, the target
        // is read from the Location header.
        site.Post("__EVENTTARGET", "grdTIBook$ctl03$lnkView");
        Assert.Equal("/MF/frmTransferInOrder.aspx?Mode=VTIB&FormNo=TI1006", site.Response.Headers.Location!.OriginalString);
    }

    [Fact]
    public void CancelSetsTheCheckedOpenRequestsToCancelled()
    {
        // Status 2 makes both of M001's requests cancellable.
        Site.Sql("UPDATE transferin SET Status = 2 WHERE ClientId = 'M001'");
        var site = new Site(Site.Client, "M001");
        // A post with no box checked must change nothing, so both rows still read 2.
        site.Post("btnCancelOrders", "Cancel Orders");
        Assert.Equal("2|2", Site.Sql("SELECT string_agg(Status::text, '|') FROM transferin WHERE ClientId = 'M001'"));
        // ctl02 is the first row, TI2002. Only that row becomes status 5 and shows Cancelled,
        // while TI2001 stays Submitted.
        site.Post("btnCancelOrders", "Cancel Orders", "grdTIBook$ctl02$chk", "on");
        Assert.Contains(">Cancelled<", site.Row("TI2002"));
        Assert.Contains(">Submitted<", site.Row("TI2001"));
        Assert.Equal("5", Site.Sql("SELECT Status FROM transferin WHERE FormNo = 'TI2002'"));
    }

    [Fact]
    public void OnlyOpenRequestsOfAnActiveUserCanBeChecked()
    {
        var broker = new Site(Site.Client, "B001");
        Assert.DoesNotContain("disabled", broker.Row("TI1007"));
        // TI1006's box must be disabled. For the inactive user I001, both the box and the cancel
        // button are disabled.
        Assert.Contains("disabled", broker.Row("TI1006"));
        var inactive = new Site(Site.Client, "I001");
        Assert.Contains("disabled", inactive.Row("TI4001"));
        Assert.Contains("disabled", inactive.Tag("btnCancelOrders"));
    }

    [Fact]
    public void ExcelHoldsEveryMatchingRowWithAmcCodeAndNoSelectOrViewColumns()
    {
        var site = new Site(Site.Client, "B001");
        // An image button posts its click as name.x and name.y coordinates.
        site.Post("imgExcel.x", "1", "imgExcel.y", "1");
        // The file name embeds today's date as ddMMMyyyy in the current culture.
        Assert.Equal("attachment; filename=MFTransferInBook_" + DateTime.Now.ToString("ddMMMyyyy") + ".xls",
            site.Response.Content.Headers.ContentDisposition!.ToString());
        // Eight <tr> tags mean one header row plus seven data rows: every one of B001's requests,
        // not just the first page of five.
        Assert.Equal(8, site.Html.Split("<tr>").Length - 1);
        Assert.Contains("AMC Code", site.Html);
        Assert.Contains(">AMC1<", site.Html);
        Assert.DoesNotContain("lnkView", site.Html);
        Assert.DoesNotContain("chk", site.Html);
    }

    [Fact]
    public void AdvanceSearchShowsTheFiltersAndClearResetsThem()
    {
        var site = new Site(Site.Client, "B001");
        site.Post("btnBack", "Advance Search");
        Assert.Contains("display:block", site.Tag("divFilter"));
        // Advance Search shows the filters and leaves the grid empty.
        Assert.Empty(site.FormNos);
        site.Post("btnClear", "Clear", "ddlOrderStatus", "3", "txtFromDate", "01/01/2000", "txtToDate", "");
        // Clear must reset both date boxes to today, the status to All (0) and the message label
        // to empty text.
        Assert.Contains("value=\"" + Site.Today + "\"", site.Tag("txtFromDate"));
        Assert.Contains("value=\"" + Site.Today + "\"", site.Tag("txtToDate"));
        Assert.Contains("selected=\"selected\" value=\"0\"", site.Html);
        Assert.Matches("<span id=\"lblMessage\"></span>", site.Html);
    }

    [Fact]
    public void HeadersShowTheCultureNameOrTheKey()
    {
        var site = new Site(Site.Client, "B001");
        // Headers come from culture names, or from the key when the culture has no name.
        Assert.Contains("<th scope=\"col\">Fund Name</th>", site.Html);
        Assert.Contains("<th scope=\"col\">Remarks</th>", site.Html);
    }
}
