/*
 * Checks FunctionCommandDescriptor built from an XML element and from a legacy name with a
 * NonVolatileProtocolType. Attribute order does not matter, a missing SecurityLevel gives null, an
 * unknown attribute is traced, and ServlinkSaveValues drops the function name.
 */
using System.Diagnostics;
using System.IO;
using System.Xml;
using Obtanix.Sid.Descriptors;
using Xunit;

namespace Obtanix.Tests
{
    public class FunctionCommandDescriptorTests
    {
        private static XmlNode Node(string xml)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            return document.DocumentElement;
        }

        [Fact]
        public void ReadsAttributesInAnyOrderAndTracesUnknownOnes()
        {
            StringWriter trace = new StringWriter();
            TextWriterTraceListener listener = new TextWriterTraceListener(trace);
            // Trace.Listeners is process-wide, so this listener sees any trace output from the
            // constructors below.
            Trace.Listeners.Add(listener);
            try
            {
                FunctionCommandDescriptor secured = new FunctionCommandDescriptor(Node("<Command SecurityLevel=\"Service\" Function=\"SaveValues\" />"));
                FunctionCommandDescriptor plain = new FunctionCommandDescriptor(Node("<Command Function=\"ResetAlarms\" Colour=\"red\" />"));
                // Flushing makes sure everything traced has reached the StringWriter before it is
                // read.
                listener.Flush();

                Assert.Equal("SaveValues", secured.Function.ToString());
                Assert.Equal("Service", secured.SecurityLevel);
                Assert.Equal("ResetAlarms", plain.Function.ToString());
                Assert.Null(plain.SecurityLevel);
                Assert.Contains("Unexpected attribute (Colour)", trace.ToString());
            }
            finally
            {
                // The listener is removed in finally, so a failed assertion does not leave it
                // registered for other tests.
                Trace.Listeners.Remove(listener);
            }
        }

        [Theory]
        [InlineData(NonVolatileProtocolType.SidFunction, "SaveAll")]
        [InlineData(NonVolatileProtocolType.ServlinkSaveValues, null)]
        public void LegacyNameIsKeptUnlessServlinkSavesTheValues(NonVolatileProtocolType protocolType, string expectedFunction)
        {
            FunctionCommandDescriptor descriptor = new FunctionCommandDescriptor("SaveAll", protocolType);

            // The null-conditional operator is needed because Function is null in the
            // ServlinkSaveValues row.
            Assert.Equal(expectedFunction, descriptor.Function?.ToString());
        }
    }
}
