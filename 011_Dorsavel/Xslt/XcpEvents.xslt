<?xml version="1.0" encoding="utf-8"?>
<!-- XCP DAQ events of the generic A2L XML (EVENT "<name>" "<short name>" <channel> ...) into XCP_EVENTS. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" indent="yes"/>

  <xsl:template match="/EVENTS">
    <XCP_EVENTS>
      <xsl:for-each select="EVENT">
        <EVENT>
          <NAME><xsl:value-of select="Element1/SubElement"/></NAME>
          <SHORT_NAME><xsl:value-of select="Element2/SubElement"/></SHORT_NAME>
          <CHANNEL><xsl:value-of select="Element3/SubElement"/></CHANNEL>
        </EVENT>
      </xsl:for-each>
    </XCP_EVENTS>
  </xsl:template>
</xsl:stylesheet>
