/*
 * Exercises each KAcPlant call once against one Server that xUnit shares across the whole class
 * through IClassFixture. xUnit builds a new JobTests for every test, so each test gets its own
 * logged-in KAcPlant and disposes it afterwards. The server keeps provider rows in a static
 * dictionary, so rows added by one test stay visible to later ones. For that reason the assertions
 * use Contains or before-and-after counts rather than exact totals. Server faults are expected
 * back as COMException, and DBNull input is expected to arrive as a single empty string.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Xunit;

namespace KAcPlantBD.Tests
{
    public class JobTests : IClassFixture<Server>, IDisposable
    {
        /// <summary>
        /// Each test has a fresh session, so the company stays empty until a test calls
        /// AsignaEmpresa.
        /// </summary>
        readonly KAcPlant plant;

        public JobTests(Server server)
        {
            plant = server.Login();
        }

        public void Dispose()
        {
            plant.Dispose();
        }

        [Fact]
        public void ProgramLoginReturnsTheUser()
        {
            object dataOut;
            string error;
            // Logging in again on the same session replaces its user, and the server echoes the
            // new name in dataOut.
            Assert.Equal(0, plant.ProgramLogin(new object[] { "luis", "clave" }, out dataOut, out error));
            Assert.Equal(new object[] { "luis" }, (object[])dataOut);
            Assert.Equal("", error);
        }

        [Fact]
        public void RefusedLoginReturnsOneWithTheErrorText()
        {
            object dataOut;
            string error;
            // An empty password makes the server return 1 with its error text and leaves the
            // session user unchanged.
            Assert.Equal(1, plant.ProgramLogin(new object[] { "ana", "" }, out dataOut, out error));
            Assert.Equal("Usuario o clave vacíos", error);
        }

        [Fact]
        public void Generic()
        {
            object dataOut;
            Assert.Equal(2, plant.Generic(new object[] { "a", 7 }, out dataOut));
            Assert.Equal(new object[] { "a", 7 }, (object[])dataOut);
        }

        [Fact]
        public void DBNullInputIsSentAsOneEmptyString()
        {
            object dataOut;
            // DBNull.Value given where an array is expected must reach the server as a one-element
            // array holding "", so Generic echoes that array and AS_DataRequest counts 1.
            Assert.Equal(1, plant.Generic(DBNull.Value, out dataOut));
            Assert.Equal(new object[] { "" }, (object[])dataOut);
            Assert.Equal(1, plant.AS_DataRequest("dspEmpresas", DBNull.Value));
        }

        [Fact]
        public void BuscarFechaServidor()
        {
            // The one-minute window allows for the server reading its own clock rather than the
            // test's.
            Assert.InRange(plant.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void ActualizarSalidas()
        {
            plant.ActualizarSalidas("NOM001");
        }

        [Fact]
        public void ServerFaultsComeBackAsCOMException()
        {
            // The server's fault text is expected as the COMException message, and an unknown
            // provider's name appears in its message.
            Assert.Equal("Código de programa vacío", Assert.Throws<COMException>(() => plant.ActualizarSalidas("")).Message);
            Assert.Contains("dspNinguno", Assert.Throws<COMException>(() => plant.AS_DataRequest("dspNinguno", new object[0])).Message);
        }

        [Fact]
        public void BuscarPathProgramaArregloUsesTheAssignedCompany()
        {
            // The company is stored in this session; each path is built as company/program?params,
            // so E01, NOM001 and x=1 give E01/NOM001?x=1.
            plant.AsignaEmpresa(new object[] { "E01" });
            object dataOut;
            plant.BuscarPathProgramaArreglo(new object[] { "NOM001", "NOM002" }, "x=1", "A", "ana", out dataOut);
            Assert.Equal(new object[] { "E01/NOM001?x=1", "E01/NOM002?x=1" }, (object[])dataOut);
        }

        [Fact]
        public void GenerarRMT()
        {
            Assert.Equal(3, plant.GenerarRMT(new object[] { 1, 2, 3 }));
        }

        [Fact]
        public void EjecutarSQL()
        {
            object dataOut;
            string error;
            Assert.Equal(0, plant.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
            Assert.Equal(new object[] { "SELECT 1" }, (object[])dataOut);
        }

        [Fact]
        public void AS_GetProviderNames()
        {
            // The names come back as one comma-joined string rather than as an array.
            Assert.Equal("dspEmpleados,dspEmpresas", plant.AS_GetProviderNames());
        }

        [Fact]
        public void AppliedRowsComeBackFromAS_GetRecords()
        {
            int errorCount, recsOut;
            object ownerData = null, parameters = 5;
            // The server returns null here, which is expected to reach the caller as DBNull.Value;
            // each non-empty line of the delta becomes one row.
            Assert.Equal(DBNull.Value, plant.AS_ApplyUpdates("dspEmpleados", Encoding.UTF8.GetBytes("1;Ana\n2;Luis\n"), 0, out errorCount, ref ownerData));
            Assert.Equal(0, errorCount);
            // Count -1 returns every stored row, including rows left by earlier tests, which is
            // why the check below uses Contains.
            var packet = (byte[])plant.AS_GetRecords("dspEmpleados", -1, out recsOut, 0, null, ref parameters, ref ownerData);
            Assert.Contains("1;Ana\n2;Luis", Encoding.UTF8.GetString(packet));
            // The parameters went out as 5 and are expected back as an empty string.
            Assert.Equal("", parameters);
            // Count 1 limits the answer to the first stored row, which exists because two rows
            // were just added.
            plant.AS_GetRecords("dspEmpleados", 1, out recsOut, 0, "", ref parameters, ref ownerData);
            Assert.Equal(1, recsOut);
        }

        [Fact]
        public void AS_ExecuteAddsARowThatAS_GetParamsCounts()
        {
            object ownerData = null, parameters = "";
            // Here AS_GetParams returns the provider's row count, so comparing before and after
            // keeps the test independent of rows added elsewhere.
            int before = (int)plant.AS_GetParams("dspEmpresas", ref ownerData);
            plant.AS_Execute("dspEmpresas", "INSERT E02", ref parameters, ref ownerData);
            Assert.Equal(before + 1, plant.AS_GetParams("dspEmpresas", ref ownerData));
        }

        [Fact]
        public void AS_DataRequest()
        {
            Assert.Equal(3, plant.AS_DataRequest("dspEmpresas", new object[] { "a", "b", "c" }));
        }

        [Fact]
        public void AS_RowRequest()
        {
            object ownerData = null;
            // The server echoes the row back unchanged.
            Assert.Equal("2;Luis", plant.AS_RowRequest("dspEmpleados", "2;Luis", 1, ref ownerData));
        }
    }
}
