<?xml version="1.0" encoding="utf-8"?>
<!-- MOD_PAR/MEMORY_SEGMENT of the generic A2L XML into MEMORY_SEGMENTS. The IF_DATA ETK_XETK of a segment holds
     ETK_XETK_ACCESS <access type> with DEVICES <device id>... (the A2L export writes ETK_XETK_REF <device id>...) -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" indent="yes"/>

  <xsl:template match="/MEMORY_SEGMENTS">
    <MEMORY_SEGMENTS>
      <xsl:for-each select="MEMORY_SEGMENT">
        <MEMORY_SEGMENT>
          <NAME><xsl:value-of select="Name/SubElement"/></NAME>
          <LONG_ID><xsl:value-of select="LongIdentifier/SubElement"/></LONG_ID>
          <PRG_TYPE><xsl:value-of select="PrgType/SubElement"/></PRG_TYPE>
          <MEMORY_TYPE><xsl:value-of select="MemoryType/SubElement"/></MEMORY_TYPE>
          <ATTRIBUTE><xsl:value-of select="Attribute/SubElement"/></ATTRIBUTE>
          <ADDRESS><xsl:value-of select="Address/SubElement"/></ADDRESS>
          <SIZE><xsl:value-of select="Size/SubElement"/></SIZE>
          <xsl:for-each select="IF_DATA/ETK_XETK">
            <IF_DATA_ETK_XETK>
              <xsl:for-each select="ETK_XETK_ACCESS">
                <ETK_XETK_ACCESS>
                  <EMULATION_TYPE>
                    <xsl:choose>
                      <xsl:when test="Element1/SubElement = 'READ_WRITE'">ETK_XETK_EMULATION_MEMORY</xsl:when>
                      <xsl:when test="Element1/SubElement = 'NONE'">NOT_RELEVANT_FOR_ETK_XETK</xsl:when>
                      <xsl:otherwise><xsl:value-of select="Element1/SubElement"/></xsl:otherwise>
                    </xsl:choose>
                  </EMULATION_TYPE>
                  <ETK_XETK_REF>
                    <xsl:for-each select="DEVICES/Element1/SubElement | ETK_XETK_REF/Element1/SubElement">
                      <DEVICE_ID><xsl:value-of select="."/></DEVICE_ID>
                    </xsl:for-each>
                  </ETK_XETK_REF>
                </ETK_XETK_ACCESS>
              </xsl:for-each>
              <xsl:for-each select="ADDRESS_MAPPING">
                <ADDRESS_MAPPING>
                  <ASAP2StartAddress><xsl:value-of select="Element1/SubElement[1]"/></ASAP2StartAddress>
                  <DeviceStartAddress><xsl:value-of select="Element1/SubElement[2]"/></DeviceStartAddress>
                  <Length><xsl:value-of select="Element1/SubElement[3]"/></Length>
                  <ProgramType><xsl:value-of select="../../../PrgType/SubElement"/></ProgramType>
                </ADDRESS_MAPPING>
              </xsl:for-each>
            </IF_DATA_ETK_XETK>
          </xsl:for-each>
        </MEMORY_SEGMENT>
      </xsl:for-each>
    </MEMORY_SEGMENTS>
  </xsl:template>
</xsl:stylesheet>
