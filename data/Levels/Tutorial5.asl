<?xml version="1.0" encoding="utf-8"?>
<LevelData xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" xmlns:xsd="http://www.w3.org/2001/XMLSchema" DataArray="4 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1">
  <Name>#LEVEL#TUTORIAL#LEVEL5</Name>
  <Description>#LEVEL#TUTORIAL#LEVEL5#DESC</Description>
  <Energy>1</Energy>
  <Content>
    <anyType xsi:type="Shapes" shapeType="LINE" shapeQuantity="1">
      <shapeColor><r>0.2</r><g>0.6</g><b>1</b><a>1</a></shapeColor>
    </anyType>
    <anyType xsi:type="Shapes" shapeType="QUAD" shapeQuantity="1">
      <shapeColor><r>0.9</r><g>0.3</g><b>0.2</b><a>1</a></shapeColor>
    </anyType>
    <anyType xsi:type="Shapes" shapeType="BIGL" shapeQuantity="1">
      <shapeColor><r>1</r><g>0.5</g><b>0.1</b><a>1</a></shapeColor>
    </anyType>
    <anyType xsi:type="Shapes" shapeType="DIAGONAL" shapeQuantity="1">
      <shapeColor><r>0.7</r><g>0.3</g><b>0.9</b><a>1</a></shapeColor>
    </anyType>
    <anyType xsi:type="Shapes" shapeType="POINT" shapeQuantity="2">
      <shapeColor><r>0.9</r><g>0.9</g><b>0.9</b><a>1</a></shapeColor>
    </anyType>
  </Content>
</LevelData>
