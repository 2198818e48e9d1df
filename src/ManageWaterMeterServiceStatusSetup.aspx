<%@ Page Language="C#" Inherits="Welririx.MeterManagement.Water.ManageWaterMeterServiceStatusSetup" %>
<%@ Register TagPrefix="w" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.MeterManagement.Water" %>
<!DOCTYPE html>
<html>
<body>
	<form id="form1" runat="server">
		<w:NavigationBar ID="NavigationBar1" runat="server" />
		<w:Button ID="Button1" runat="server" Text="Button" />
		<w:Button ID="btnClose" runat="server" Text="Close" OnClick="OnClickClose" />
		<w:GroupArea ID="gaWaterMeterServiceStatus" runat="server">
			<w:Grid ID="gdWaterMeterServiceStatus" runat="server" Component="MeterServiceStatusCollection"
				AddHandler="OnClickWaterMeterServiceStatusAdd" UpdateHandler="OnClickWaterMeterServiceStatusUpdate" DeleteHandler="OnClickWaterMeterServiceStatusDelete">
				<w:GridColumn ID="gcWaterMeterServiceStatusKey" runat="server" Field="MeterServiceStatusKey" Text="Key" />
				<w:GridColumn ID="gcWaterMeterServiceStatus" runat="server" Field="WaterServiceStatus.Code" Text="Code" />
				<w:GridColumn ID="gcWaterMeterOnOff" runat="server" Field="IsMeterOnOff" Text="Meter On/Off" />
			</w:Grid>
		</w:GroupArea>
	</form>
</body>
</html>
