<?xml version="1.0" encoding="utf-8"?>
<!-- Renders a decision service description as an HTML page. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:wsdl="http://schemas.xmlsoap.org/wsdl/" xmlns:xsd="http://www.w3.org/2001/XMLSchema">
  <xsl:output method="html" />
  <xsl:param name="PRODUCT-VERSION" />
  <xsl:param name="WSDL-URL" />
  <xsl:param name="RULESETPATH" />
  <xsl:template match="/">
    <html>
      <head><title>Decision service <xsl:value-of select="$RULESETPATH" /></title></head>
      <body>
        <h1>Decision service <xsl:value-of select="$RULESETPATH" /></h1>
        <p><xsl:value-of select="wsdl:definitions/wsdl:service/wsdl:documentation" /></p>
        <p>WSDL: <a href="{$WSDL-URL}"><xsl:value-of select="$WSDL-URL" /></a></p>
        <h2>Request</h2>
        <ul>
          <xsl:for-each select="//xsd:element[@name='DecisionServiceRequest']//xsd:sequence/xsd:element">
            <li><xsl:value-of select="@name" /> : <xsl:value-of select="@type" /></li>
          </xsl:for-each>
        </ul>
        <h2>Response</h2>
        <ul>
          <xsl:for-each select="//xsd:element[@name='DecisionServiceResponse']//xsd:sequence/xsd:element">
            <li><xsl:value-of select="@name" /> : <xsl:value-of select="@type" /></li>
          </xsl:for-each>
        </ul>
        <p>Version <xsl:value-of select="$PRODUCT-VERSION" /></p>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
