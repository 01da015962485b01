<?xml version="1.0" encoding="utf-8"?>
<!-- MOD_PAR/MEMORY_SEGMENT of the generic A2L XML into MEMORY_SEGMENTS. The IF_DATA ETK_XETK of a segment holds
     ETK_XETK_ACCESS <access type> with PHYSICAL_ADDRESS <address> and DEVICES <device id>... (the A2L export writes
     ETK_XETK_REF <device id>...), ADDRESS_MAPPING <A2L address> <device address> <length> with ETK_XETK_REF,
     SOFTWARE_REVISION <address> "<pattern>", WRITE_AT_DATA_UPDATE <mode> and TRACE_WINDOW <start> <size> with
     PHYSICAL_ADDRESS, CONFIG "<key>" "<value>" and ETK_XETK_REF -->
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
                  <xsl:for-each select="PHYSICAL_ADDRESS">
                    <PHYSICAL_ADDRESS><xsl:value-of select="Element1/SubElement"/></PHYSICAL_ADDRESS>
                  </xsl:for-each>
                  <ETK_XETK_REF>
                    <xsl:for-each select="DEVICES/Element1/SubElement | ETK_XETK_REF/Element1/SubElement">
                      <DEVICE_ID><xsl:value-of select="."/></DEVICE_ID>
                    </xsl:for-each>
                  </ETK_XETK_REF>
                </ETK_XETK_ACCESS>
              </xsl:for-each>
              <xsl:for-each select="ADDRESS_MAPPING">
                <ADDRESS_MAPPING>
                  <ASAP2StartAddress><xsl:value-of select="(*[starts-with(name(), 'Element')]/SubElement)[1]"/></ASAP2StartAddress>
                  <DeviceStartAddress><xsl:value-of select="(*[starts-with(name(), 'Element')]/SubElement)[2]"/></DeviceStartAddress>
                  <Length><xsl:value-of select="(*[starts-with(name(), 'Element')]/SubElement)[3]"/></Length>
                  <ProgramType><xsl:value-of select="../../../PrgType/SubElement"/></ProgramType>
                  <ETK_XETK_REF>
                    <xsl:for-each select="ETK_XETK_REF/Element1/SubElement">
                      <DEVICE_ID><xsl:value-of select="."/></DEVICE_ID>
                    </xsl:for-each>
                  </ETK_XETK_REF>
                </ADDRESS_MAPPING>
              </xsl:for-each>
              <xsl:for-each select="SOFTWARE_REVISION">
                <SOFTWARE_REVISION>
                  <Address><xsl:value-of select="Element1/SubElement"/></Address>
                  <Pattern><xsl:value-of select="Element2/SubElement"/></Pattern>
                </SOFTWARE_REVISION>
              </xsl:for-each>
              <xsl:for-each select="WRITE_AT_DATA_UPDATE">
                <WRITE_AT_DATA_UPDATE><xsl:value-of select="Element1/SubElement"/></WRITE_AT_DATA_UPDATE>
              </xsl:for-each>
              <xsl:for-each select="TRACE_WINDOW">
                <TRACE_WINDOW>
                  <StartAddress><xsl:value-of select="(*[starts-with(name(), 'Element')]/SubElement)[1]"/></StartAddress>
                  <Size><xsl:value-of select="(*[starts-with(name(), 'Element')]/SubElement)[2]"/></Size>
                  <xsl:for-each select="PHYSICAL_ADDRESS">
                    <PHYSICAL_ADDRESS><xsl:value-of select="Element1/SubElement"/></PHYSICAL_ADDRESS>
                  </xsl:for-each>
                  <XETK_CONFIG_PAIRS>
                    <xsl:for-each select="CONFIG">
                      <CONFIG>
                        <PARAMETER><xsl:value-of select="Element1/SubElement[1]"/></PARAMETER>
                        <VALUE><xsl:value-of select="Element1/SubElement[2]"/></VALUE>
                      </CONFIG>
                    </xsl:for-each>
                  </XETK_CONFIG_PAIRS>
                  <xsl:for-each select="ETK_XETK_REF">
                    <ETK_XETK_REF>
                      <xsl:for-each select="Element1/SubElement">
                        <DEVICE_ID><xsl:value-of select="."/></DEVICE_ID>
                      </xsl:for-each>
                    </ETK_XETK_REF>
                  </xsl:for-each>
                </TRACE_WINDOW>
              </xsl:for-each>
            </IF_DATA_ETK_XETK>
          </xsl:for-each>
        </MEMORY_SEGMENT>
      </xsl:for-each>
    </MEMORY_SEGMENTS>
  </xsl:template>
</xsl:stylesheet>
