using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using VALLANOR.Stubs.Device;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.Utility.OpenApi;
using VALLANOR.V4DriverCommonLib.Utility.Snmp;
using Xunit;

namespace VALLANOR.Tests
{
    /// <summary>
    /// The device jobs against the device's stand-ins: the native libraries (stubs/native) and the
    /// loopback device (stubs/device), both answering from stubs/device-data.txt on 127.0.0.1.
    /// </summary>
    [Collection("Device")]
    public class DeviceTests
    {
        public sealed class Device : IDisposable
        {
            public readonly LoopbackDevice Printer;

            public Device()
            {
                Printer = new LoopbackDevice(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "device-data.txt"));
                Printer.Start();
            }

            public void Dispose()
            {
                Printer.Dispose();
            }
        }

        private readonly string _ip;

        public DeviceTests(Device device)
        {
            _ip = device.Printer.Address;
        }

        private BDC3_COMM Comm(string ip)
        {
            return KmbdDllWrapper.getDefaultCommInfo(ip, new BDC3_COMM { SnmpVersion = (BDC3_SNMP_VERSION)1, Port = 161 });
        }

        private IntPtr Open()
        {
            var configuration = new OAPIConfiguration();
            Assert.Equal(OAPIErr.kOAPINoErr, OpenApiDllWrapper.OAPIConfigurationCheck(OpenApiDllWrapper.OPENAPI_VERSION_AUTO,
                OpenApiDllWrapper.OPENAPIDRVLIB_VERSION, _ip, ref configuration, 2, IntPtr.Zero));
            IntPtr handle = OpenApiDllWrapper.OAPIAccessInit(configuration.oapiVersion, null, null, _ip, configuration.portNo, configuration.ssl, 2, IntPtr.Zero);
            Assert.NotEqual(IntPtr.Zero, handle);
            return handle;
        }

        [Fact]
        public void SystemGroupGivesTheSysObjectIdAndFailsForAnotherAddress()
        {
            var comm = Comm(_ip);
            uint version = 1;
            var system = new BDC3_SYSTEM();
            Assert.Equal(0, KmbdDllWrapper.Bdc3GetSystem(ref comm, 0xffffffff, ref version, ref system));
            Assert.Equal("1.3.6.1.4.1.18334.1.2.1.2.100", SnmpUtility.getOidString(system.sysObjectID));

            var elsewhere = Comm("127.0.0.2");
            Assert.NotEqual(0, KmbdDllWrapper.Bdc3GetSystem(ref elsewhere, 0xffffffff, ref version, ref system));
        }

        [Fact]
        public void ServerListOverSnmp()
        {
            var comm = Comm(_ip);
            uint version = 1;
            var capability = new BDC3_AUTH_CAPABILITY();
            Assert.Equal(0, KmbdDllWrapper.Bdc3GetAuthCapability(ref comm, ref version, ref capability));

            Assert.Equal(BDC3_AUTH_TYPE.BDC3_AUTH_TYPE_MIDDLESERVER, capability.AuthType);
            Assert.Equal(BDC3_PUBLIC_USER.BDC3_PUBLIC_USER_FALSE, capability.PublicUser);
            Assert.Equal(2, capability.ServerInfoList.ArraySize);
            Assert.Equal(2, capability.ServerInfoList.ServerList[1].Index);
            Assert.Equal("AuthServer-West", capability.ServerInfoList.ServerList[1].ServerName);
        }

        [Fact]
        public void ServerListOverOpenApi()
        {
            IntPtr handle = Open();
            var capability = new AuthCapability();
            Assert.Equal(OAPIErr.kOAPINoErr, OpenApiDllWrapper.OAPIGetAuthCapability(handle, ref capability));
            OpenApiDllWrapper.OAPIAccessEnd(handle);

            Assert.Equal("MiddleServer", capability.authType);
            Assert.Equal(2, capability.authenticationServerInfoList.arraySize);
            Assert.Equal("AuthServer-East", capability.authenticationServerInfoList.authenticationServerInfo[0].serverName);
            Assert.Equal(1, capability.middleServerRenewalFlag);
        }

        [Fact]
        public void MiddleServerSettingCarriesEachControlKind()
        {
            IntPtr handle = Open();
            var setting = new MiddleServerSetting();
            Assert.Equal(OAPIErr.kOAPINoErr, OpenApiDllWrapper.OAPIGetMiddleServerSetting(handle, "Ja", ref setting));
            OpenApiDllWrapper.OAPIAccessEnd(handle);

            Assert.Equal("LOGIN01", setting.screen.id);
            Assert.Equal(4, setting.controlList.arraySize);
            var controls = setting.controlList.control;
            Assert.Equal("USERID", controls[0].id.convertToUTF8());
            Assert.Equal("bob", controls[0].stringControl.value.convertToUTF8());
            Assert.Equal(32, controls[0].stringControl.max);
            Assert.Equal(999, controls[1].numericControl.max);
            Assert.True(controls[2].toggleControl.value);
            Assert.Equal("No", controls[2].toggleControl.falseButtonName.convertToUTF8());
            Assert.Equal(2, controls[3].staticSelectionControl.selectionList.arraySize);
            Assert.Equal("Branch", controls[3].staticSelectionControl.selectionList.selection[1].name.convertToUTF8());
            Assert.Equal("040", controls[3].icon.no.convertToUTF8());
        }

        [Fact]
        public void DriverListsOfTheDevice()
        {
            IntPtr handle = Open();
            var condition = new ObtainCondition { type = ObtainType.kOffsetList };
            condition.offsetRange.start = 2;
            condition.offsetRange.length = 8;
            var tints = new TintBlockList();
            Assert.Equal(OAPIErr.kOAPINoErr, OpenApiDllWrapper.OAPIGetFileInfoForDriver(handle, "", ref condition, ref tints));
            condition.offsetRange.start = 1;
            var overlays = new OverlayList();
            Assert.Equal(OAPIErr.kOAPINoErr, OpenApiDllWrapper.OAPIGetFileInfoForDriver(handle, "", ref condition, ref overlays));
            var headerFooter = new HeaderFooter();
            Assert.Equal(OAPIErr.kOAPINoErr, OpenApiDllWrapper.OAPIGetDevicePermanentSettingForDriver(handle, "", ref headerFooter));
            OpenApiDllWrapper.OAPIAccessEnd(handle);

            Assert.Equal(1, tints.arraySize);
            Assert.Equal(3u, tints.tintBlock[0].downloadFileID);
            Assert.Equal("Copy prohibited", tints.tintBlock[0].name);
            Assert.True(overlays.Overlay[0].entry);
            Assert.Equal("A4", overlays.Overlay[0].sizeCode);
            Assert.Equal(5, overlays.Overlay[0].registeredDate.day);
            var stamp = headerFooter.headerFooterStampList.headerFooterStamp[0];
            Assert.Equal(2, headerFooter.headerFooterStampList.arraySize);
            Assert.Equal("Standard", stamp.headerFooterName);
            Assert.Equal("On", stamp.header.jobNumber.enable);
            Assert.Equal("Off", stamp.footer.jobNumber.enable);
            Assert.Equal("Time1", stamp.dateTime.timeType);
        }

        [Fact]
        public void IccProfilesOverSoap()
        {
            OpenAPIConfiguration configuration = OpenAPIUtilDesktop.GetOpenAPIConfiguration(_ip);
            Assert.Equal(50001, configuration.Port);
            Assert.Equal(4, configuration.VersionMajor);
            Assert.False(configuration.IsSSL);

            var condition = new XElement("ObtainCondition", new XElement("Type", "OffsetList"),
                new XElement("OffsetRange", new XElement("Start", "1"), new XElement("Length", "20")), new XElement("SpecifiedNo", "0"));
            var operatorInfo = new XElement("OperatorInfo", new XElement("UserType", "DriverUser"), new XElement("Password", ""));
            string body = SOAPUtil.CreateSOAPRequest(configuration.VersionMajor, configuration.VersionMinor, "AppReqGetFileInfoForDriver", "IccProfile", condition, operatorInfo);
            string request = SOAPUtil.CreateSoapRequestHeader(configuration.VersionMajor, configuration.VersionMinor, body.Length, configuration.PrinterIP, configuration.Port) + body;
            var reply = SOAPUtil.ParseSOAPResponse(OpenAPIUtilDesktop.SendSOAPRequest(configuration.PrinterIP, configuration.Port, configuration.IsSSL, request));

            var profiles = reply.Descendants("IccProfile").ToList();
            Assert.Equal(3, profiles.Count);
            Assert.Equal("InternalRom", profiles[0].Element("Source").Value);
            Assert.Equal("press_cmyk.icc", profiles[2].Element("FileName").Value);
        }

        [Fact]
        public void NoDeviceDescriptionWhereNoDeviceIs()
        {
            Assert.Null(OpenAPIUtilDesktop.GetOpenAPIConfiguration("127.0.0.2"));
        }
    }
}
