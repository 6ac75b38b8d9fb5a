/*
 * Checks how CommFactory picks an adapter from the type code at the start of a descriptor.
 */
using Component.Comm;
using Xunit;

namespace Component.Comm.Tests
{
    public class CommFactoryTests
    {
        [Fact]
        public void TypeWithoutAdapterGetsStub()
        {
            var adapter = CommFactory.Create("16;http://localhost/;");

            Assert.IsType<StubAdapter>(adapter);
            // Code 16 has no adapter, so a stub comes back that still gives its descriptor as
            // ToString.
            Assert.Equal("16;http://localhost/;", adapter.ToString());
        }

        [Fact]
        public void RejectsDescriptorWithoutDefinedTypeCode()
        {
            // Null, a bare code with no fields, a non-numeric code and the undefined code 18 all
            // give null.
            Assert.Null(CommFactory.Create(null));
            Assert.Null(CommFactory.Create("11"));
            Assert.Null(CommFactory.Create("tcp;127.0.0.1;5000;"));
            Assert.Null(CommFactory.Create("18;127.0.0.1;5000;"));
        }
    }
}
