<?xml version="1.0" encoding="utf-8"?>
<!-- Renders an error message (a string element) as an HTML page. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" />
  <xsl:param name="PRODUCT-VERSION" />
  <xsl:template match="/">
    <html>
      <head><title>Decision service error</title></head>
      <body>
        <h1>Decision service error</h1>
        <p><xsl:value-of select="string" /></p>
        <p>Version <xsl:value-of select="$PRODUCT-VERSION" /></p>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
