// Test of the native data bridges on their stand-ins (stubs/Native): DataExchangeDll reads back the info it wrote,
// ReadDataDll shows its count line.
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NativeStandInTests
{
    [Fact]
    public void DataExchangeDll_ReadsBackTheInfoItWrote_AndReadDataDllShowsItsCount()
    {
        // The info is written before the components exist, so their first reads find it.
        DataExchangeData.WriteInfo(new int[20]);
        var go = new GameObject("DataExchangeDll");
        // Components added to an inactive object don't run Awake until it is activated, so both
        // log Text fields are assigned before either script starts.
        go.SetActive(false);
        DataExchangeDll exchange = go.AddComponent<DataExchangeDll>();
        exchange.textlog = new GameObject("log").AddComponent<Text>();
        ReadDataDll reader = go.AddComponent<ReadDataDll>();
        reader.text_log = new GameObject("readlog").AddComponent<Text>();
        go.SetActive(true);
        try
        {
            for (int i = 0; i < 50; i++)
            {
                Engine.Frame(1 / 30f);
            }
            // After 50 frames the log shows the zeros that were written.
            Assert.Equal("0:0:0:0", exchange.textlog.text);
            Assert.Equal("GetCount-type:1ID:0", reader.text_log.text);
            for (int i = 0; i < 20; i++)
            {
                Engine.Frame(1 / 30f);
            }
            // Twenty frames later (70 in total), the first field reads 2.
            Assert.Equal("2:0:0:0", exchange.textlog.text);
        }
        finally
        {
            Engine.Quit();
        }
    }

}
