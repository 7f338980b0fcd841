<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:template match="/*"><html><body><h1>manifest</h1><xsl:for-each select="CONSIGNMENT"><p><xsl:value-of select="CONNUMBER"/>: <xsl:value-of select="RECEIVER"/></p></xsl:for-each></body></html></xsl:template>
</xsl:stylesheet>
