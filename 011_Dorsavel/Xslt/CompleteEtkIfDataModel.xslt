<?xml version="1.0" encoding="utf-8"?>
<!-- IF_DATA ETK_XETK (AML 2.11.0) of the generic A2L XML into ETK_XETK_DATA: devices, TP_BLOB, rasters and the
     XCP settings. Input root: IF_DATA_ROOT with the sections ETK_XETK, SYNCHRONIZED_DMA_STIM and XCPplus.
     Unnamed A2L values are Element1..N, each value a SubElement. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" indent="yes"/>

  <xsl:template match="/">
    <xsl:apply-templates select="IF_DATA_ROOT/ETK_XETK"/>
  </xsl:template>

  <xsl:template match="ETK_XETK">
    <ETK_XETK_DATA>
      <xsl:apply-templates select="ETK_XETK_LIST"/>
      <xsl:apply-templates select="TP_BLOB"/>
      <RASTERS>
        <xsl:apply-templates select="RASTER | SOURCE"/>
      </RASTERS>
      <xsl:if test="IP_ADDRESS">
        <XCP_SETTINGS>
          <IP_ADDRESS><xsl:value-of select="IP_ADDRESS/Element1/SubElement"/></IP_ADDRESS>
        </XCP_SETTINGS>
      </xsl:if>
    </ETK_XETK_DATA>
  </xsl:template>

  <!-- ETK_XETK_LIST <version> with one block per device: ETK|XETK|XETKM|FETK|FETKM|METK <device id> -->
  <xsl:template match="ETK_XETK_LIST">
    <ETK_XETK_DEVICES>
      <AMLVersion><xsl:value-of select="Element1/SubElement"/></AMLVersion>
      <ETKS><xsl:apply-templates select="ETK" mode="device"/></ETKS>
      <XETKS><xsl:apply-templates select="XETK" mode="device"/></XETKS>
      <XETKMS><xsl:apply-templates select="XETKM" mode="device"/></XETKMS>
      <FETKS><xsl:apply-templates select="FETK" mode="device"/></FETKS>
      <FETKMS><xsl:apply-templates select="FETKM" mode="device"/></FETKMS>
      <METKS><xsl:apply-templates select="METK" mode="device"/></METKS>
    </ETK_XETK_DEVICES>
  </xsl:template>

  <xsl:template match="*" mode="device">
    <xsl:element name="{name()}">
      <DEVICE_ID><xsl:value-of select="Element1/SubElement"/></DEVICE_ID>
      <xsl:if test="name() = 'ETK'">
        <ETK_CONFIG/>
      </xsl:if>
      <XETK_CONFIG_PAIRS>
        <xsl:for-each select="CONFIG">
          <CONFIG>
            <PARAMETER><xsl:value-of select="Element1/SubElement[1]"/></PARAMETER>
            <VALUE><xsl:value-of select="Element1/SubElement[2]"/></VALUE>
          </CONFIG>
        </xsl:for-each>
      </XETK_CONFIG_PAIRS>
    </xsl:element>
  </xsl:template>

  <!-- TP_BLOB <version>: BYTE_ORDER <order>, DISTAB_CFG <version>, TIMER_CFG with TIMER <id> <period in us>; the A2L
       export writes the order as the block's own value -->
  <xsl:template match="TP_BLOB">
    <TP_BLOB>
      <BYTE_ORDER><xsl:value-of select="BYTE_ORDER/Element1/SubElement | *[starts-with(name(), 'Element')]/SubElement[starts-with(., 'BYTE_ORDER_')]"/></BYTE_ORDER>
      <xsl:if test="DISTAB_CFG">
        <DISTAB_CFG>
          <VERSION><xsl:value-of select="DISTAB_CFG/Element1/SubElement"/></VERSION>
        </DISTAB_CFG>
      </xsl:if>
      <xsl:for-each select="TIMER_CFG">
        <TIMER_CFG>
          <xsl:for-each select="TIMER">
            <TIMER>
              <TIMER_ID><xsl:value-of select="Element1/SubElement[1]"/></TIMER_ID>
              <TIMER_PERIOD><xsl:value-of select="Element1/SubElement[2]"/></TIMER_PERIOD>
            </TIMER>
          </xsl:for-each>
        </TIMER_CFG>
      </xsl:for-each>
      <xsl:if test="ML_ECU_DATA">
        <ML_ECU_DATA>
          <INDEX><xsl:value-of select="ML_ECU_DATA/Element1/SubElement"/></INDEX>
        </ML_ECU_DATA>
      </xsl:if>
      <RESERVED_MEMORIES/>
      <MAILBOXES/>
      <PRESENCE_PATTERNS/>
      <VERSION><xsl:value-of select="Element1/SubElement"/></VERSION>
    </TP_BLOB>
  </xsl:template>

  <!-- RASTER "<name>" <id> <priority> <min time> <cse unit> <period number>,
       ETK_XETK_SPECIFIC <device id> TIMER|TRIGGER|TRACE <number> -->
  <xsl:template match="RASTER">
    <RASTER>
      <RASTER_NAME><xsl:value-of select="Element1/SubElement"/></RASTER_NAME>
      <MINIMAL_PERIOD_NO><xsl:value-of select="Element6/SubElement"/></MINIMAL_PERIOD_NO>
      <CSE_UNIT><xsl:value-of select="Element5/SubElement"/></CSE_UNIT>
      <QP_BLOB>
        <RASTER_ID><xsl:value-of select="Element2/SubElement"/></RASTER_ID>
        <RASTER_PRIORITY><xsl:value-of select="Element3/SubElement"/></RASTER_PRIORITY>
        <RASTER_MIN_TIME><xsl:value-of select="Element4/SubElement"/></RASTER_MIN_TIME>
        <ETK_XETK_SPECIFICS>
          <xsl:for-each select="ETK_XETK_SPECIFIC">
            <ETK_XETK_SPECIFIC>
              <ETK_XETK_REF><DEVICE_ID><xsl:value-of select="Element1/SubElement"/></DEVICE_ID></ETK_XETK_REF>
              <TRIGGER_TYPE>DIRECT</TRIGGER_TYPE>
              <xsl:choose>
                <xsl:when test="Element2/SubElement = 'TIMER'"><TIMER><xsl:value-of select="Element3/SubElement"/></TIMER></xsl:when>
                <xsl:when test="Element2/SubElement = 'TRIGGER'"><TRIGGER_NO><xsl:value-of select="Element3/SubElement"/></TRIGGER_NO></xsl:when>
                <xsl:when test="Element2/SubElement = 'TRACE'"><TRACE_TRIGGER><xsl:value-of select="Element3/SubElement"/></TRACE_TRIGGER></xsl:when>
              </xsl:choose>
            </ETK_XETK_SPECIFIC>
          </xsl:for-each>
        </ETK_XETK_SPECIFICS>
      </QP_BLOB>
    </RASTER>
  </xsl:template>

  <!-- A raster as the A2L export writes it: SOURCE "<name>" <cse unit> <period number>, QP_BLOB <id> <priority>
       <min time>, ETK_XETK_SPECIFIC with TIMER_REF|TRG_NBR|TRACE_TRIGGER_REF <number> and ETK_XETK_REF <device id> -->
  <xsl:template match="SOURCE">
    <RASTER>
      <RASTER_NAME><xsl:value-of select="Element1/SubElement"/></RASTER_NAME>
      <MINIMAL_PERIOD_NO><xsl:value-of select="Element3/SubElement"/></MINIMAL_PERIOD_NO>
      <CSE_UNIT><xsl:value-of select="Element2/SubElement"/></CSE_UNIT>
      <QP_BLOB>
        <RASTER_ID><xsl:value-of select="QP_BLOB/Element1/SubElement"/></RASTER_ID>
        <RASTER_PRIORITY><xsl:value-of select="QP_BLOB/Element2/SubElement"/></RASTER_PRIORITY>
        <RASTER_MIN_TIME><xsl:value-of select="QP_BLOB/Element3/SubElement"/></RASTER_MIN_TIME>
        <ETK_XETK_SPECIFICS>
          <xsl:for-each select="QP_BLOB/ETK_XETK_SPECIFIC">
            <ETK_XETK_SPECIFIC>
              <ETK_XETK_REF><DEVICE_ID><xsl:value-of select="ETK_XETK_REF/Element1/SubElement"/></DEVICE_ID></ETK_XETK_REF>
              <TRIGGER_TYPE>DIRECT</TRIGGER_TYPE>
              <xsl:for-each select="TIMER_REF"><TIMER><xsl:value-of select="Element1/SubElement"/></TIMER></xsl:for-each>
              <xsl:for-each select="TRG_NBR"><TRIGGER_NO><xsl:value-of select="Element1/SubElement"/></TRIGGER_NO></xsl:for-each>
              <xsl:for-each select="TRACE_TRIGGER_REF"><TRACE_TRIGGER><xsl:value-of select="Element1/SubElement"/></TRACE_TRIGGER></xsl:for-each>
            </ETK_XETK_SPECIFIC>
          </xsl:for-each>
        </ETK_XETK_SPECIFICS>
      </QP_BLOB>
    </RASTER>
  </xsl:template>
</xsl:stylesheet>
