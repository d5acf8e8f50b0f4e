using System.Xml;
using ILOG.Rules.TeamServer;
using Xunit;

namespace ILOG.Rules.TeamServer.Tests
{
    /// <summary>
    /// Artifact signatures: the MD5 hash of the artifact's XML, and the uuid read from its properties.
    /// </summary>
    public class SignatureTests
    {
        private const string Rule = "<Rule xmlns='http://schemas.ilog.com/Rules/7.0/RuleLanguage'><Properties><Uuid xmlns='http://schemas.ilog.com/Rules/1.1/Properties'>5b0f2a54-7d8e-4e0b-8a0e-3f7c1d2e4b6a</Uuid></Properties><Body>if true then</Body></Rule>";

        [Fact]
        public void SignaturesFollowTheText()
        {
            // The signature depends only on the text: the same text gives the same value, and one
            // trailing space gives a different one.
            Assert.Equal(SignatureUtility.ComputeSignature("rule"), SignatureUtility.ComputeSignature("rule"));
            Assert.NotEqual(SignatureUtility.ComputeSignature("rule"), SignatureUtility.ComputeSignature("rule "));
            // 32 characters for the 16 bytes of GetHash, so two characters a byte.
            Assert.Equal(32, SignatureUtility.ComputeSignature("rule").Length);
            Assert.Equal(16, SignatureUtility.GetHash("rule").Length);
        }

        [Fact]
        public void ArtifactHashInfoReadsTheUuidAndHashOfAFragment()
        {
            XmlTextReader reader = new XmlTextReader(new System.IO.StringReader("<root/>"));
            // The expected uuid and hash both come from the Rule text passed here.
            SignatureUtility.ArtifactHashInfo info = new SignatureUtility.ArtifactHashInfo(reader, Rule);
            Assert.Equal(new System.Guid("5b0f2a54-7d8e-4e0b-8a0e-3f7c1d2e4b6a"), info.Guid);
            Assert.True(info.IsHashCompatible(info.Hash));
            // Adding one space to the text makes the hash incompatible.
            Assert.False(info.IsHashCompatible(SignatureUtility.GetHash(Rule + " ")));
            // Two null hashes count as compatible.
            Assert.True(SignatureUtility.ArtifactHashInfo.IsHashCompatible(null, null));
        }
    }
}
